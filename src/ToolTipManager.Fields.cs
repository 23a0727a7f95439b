using System.Collections.Generic;
using UnityEngine;

public partial class ToolTipManager
{
    public enum TOOLTIP_POSITION
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
