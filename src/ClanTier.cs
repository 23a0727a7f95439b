/// <summary>
/// The clan war tier picked from the member count; TIER1..TIER3 index the capture points'
/// dead zone and score clamp arrays and are sent to the server as ints.
/// </summary>
public enum ClanTier
{
    TIER1,
    TIER2,
    TIER3,
    CANT_PLAY
}
