/*
 * Tooltip target whose building BuildingTooltip reads to pick the localized description.
 */
using UnityEngine;

public partial class BuildingTooltipButton : GFFTooltipButton
{

    public BuildingTooltipButton()
    {
    }
}
