/// <summary>
/// Marker type that ResourceTooltip looks up on its target to read the resource type.
/// </summary>
public partial class ResourceTooltipButton : GFFTooltipButton
{
}
