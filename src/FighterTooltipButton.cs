using UnityEngine;

/// <summary>
/// Marker component on targets that open a fighter tooltip.
/// </summary>
public partial class FighterTooltipButton : GFFTooltipButton
{

}
