/// <summary>
/// A round button of the clan tooltips; it clicks like any RebornButton.
/// </summary>
public class RoundBtn : RebornButton
{
}
