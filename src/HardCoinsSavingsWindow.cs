/// <summary>
/// The window the hard coins savings button opens (city and map HUDs).
/// </summary>
public class HardCoinsSavingsWindow : GFFWindow
{
}
