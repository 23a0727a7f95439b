using UnityEngine;
using GameSparks.Api.Requests;

/// <summary>
/// Settings of one multiplayer event as read from the server board; the dates stay strings here and
/// are parsed elsewhere.
/// </summary>
public class MultiplayerEventBoardEntry : CollectionEntry
{
    public string previewDate;
    public string startDate;
    public string endDate;
    public string eventType;
    public string password;
    public string gpsCoordinates;
    public int gpsRadius;
    public string titleKey;
    public string descriptionKey;
    public string startTableId;
    public string fixedRewardsTableId;
    public string eventNameForMatchmaking;
    public string eventNameForScores;
    public string eventNameForLocalScores;
    public float healthLostMultiplier;
    public float fameMultiplier;
    public float expMultiplier;
    public string posterUrl;
    public int combatsLimit;

    public float shieldMultiplier;
    public float secondsToAttackSamePlayer;

    // in some events it might not worth waiting to be matched and next resync will won't see them for a while.
    public bool ignoreOnlinePlayersForMatchmaking;
}
