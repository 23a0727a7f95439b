/// <summary>
/// The clan war stage; the server sends it as an int ("clanWarState"), 0 being no war.
/// </summary>
public enum ClanWarState
{
    None,
    Searching,
    InPreview,
    InWar,
    CalculateWarResults,
    Ended
}
