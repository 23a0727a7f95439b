using UnityEngine;

/// <summary>
/// Marker on targets whose title and description keys the general tooltip reads.
/// </summary>
public partial class GeneralTitleAndDescriptionTooltipButton : GFFTooltipButton
{

}
