using UnityEngine;

public partial class Dialog
{
    public enum DialogPosition
    {
        AUTO,
        UP,
        DOWN,
        LEFT,
        RIGHT,
        UPPER_LEFT,
        UPPER_RIGHT,
        LOWER_LEFT,
        LOWER_RIGHT
    }
}
