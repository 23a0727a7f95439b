/// <summary>
/// Marker type carrying the resource type and description key that the special resource tooltip
/// reads.
/// </summary>
public partial class SpecialResourceTooltipButton : GFFTooltipButton
{
}
