using System;

/// <summary>
/// Values the backend sends at login (GameFSM.liveData): league season, server time, localization
/// version and seasonal skins.
/// </summary>
public class LiveData
{
    public int localizationVersion = -1;
    public bool quarantine;
    public DateTime seasonEnd = DateTime.MinValue;
    public int seasonIndex = -1;
    public bool seasonsAutomated;
    public bool serverTimeSet;
    public DateTime authenticateUTC;
    public TimeSpan timeAway;
    public bool summerSkinEnabled;
    public bool christmasSkinEnabled;

    public DateTime GetSeasonExpirationDate()
    {
        return seasonEnd;
    }

    /// <summary>A season is active while one is known and its end is still ahead.</summary>
    public bool IsSeasonActive()
    {
        return seasonIndex >= 0 && !IsLeagueSeasonFinished();
    }

    public bool IsLeagueSeasonFinished()
    {
        return seasonEnd != DateTime.MinValue && TimeManager.Instance.GetServerTime() >= seasonEnd;
    }
}
