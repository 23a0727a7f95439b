using UnityEngine;

public partial class TutorialPanel
{
    public enum PanelTypes
    {
        CHARACTER_GENERAL,
        COMBAT_TEXT
    }
}
