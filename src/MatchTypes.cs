/// <summary>
/// Where a match comes from.
/// </summary>
public enum MatchTypes
{
    CAMPAIGN,
    CHALLENGE,
    MISSION,
    MULTIPLAYER,
    MULTIPLAYER_EVENT_CONFIG,
    SINGLE_PLAYER_EVENT
}
