/// <summary>
/// The settings window the city HUD's flag opens.
/// </summary>
public class GFFOptionWindow : GFFWindow
{
}
