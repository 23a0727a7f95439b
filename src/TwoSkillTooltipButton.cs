/// <summary>
/// Marker component looked up by the two-skill tooltip to find the fighter's data.
/// </summary>
public partial class TwoSkillTooltipButton : GFFTooltipButton
{
}
