/*
 * Holds the serialized settings of a live event made of random matches: resource paths, the daily
 * combat count, the reset period in hours, fighter names and extra fixed rewards. HasToConfigure
 * compares the event's current period index with a "PLAYED_DAY" value stored in the event data,
 * and also checks that the chained match has stages. ConfigureAssets then loads the combat
 * collection, the start table and, in the editor only, skin overrides from Resources.
 * GetRandomSkinConfig reads those loaded skins, so it returns null until ConfigureAssets has
 * filled them.
 */
using UnityEngine;

using GameSparks.Core;

using Newtonsoft.Json;

[System.Serializable]
public class SerializableLiveMatchesRandom : SerializableLiveMatches
{

    [JsonProperty] [SerializeField] string m_randomCombatCollectionPath;
    [SerializeField] [JsonProperty] string m_fighterSkinsPath;
    [SerializeField] [JsonProperty] string m_fighterPresetsPath;
    [SerializeField] [JsonProperty] string m_startTablePath;
    [JsonProperty] [SerializeField] string m_scenario;
    [JsonProperty] [SerializeField] string m_scenarioDecorationPath;
    [SerializeField] [JsonProperty] int m_dailyCombats;
    /// <summary>
    /// Length of one reset period in hours; it is the divisor for both the period index and the
    /// time left until the next reset.
    /// </summary>
    [JsonProperty] [SerializeField] int m_hoursToResetDaylyCombats;
    [JsonProperty] [SerializeField] string[] m_fighterNames;
    [SerializeField] [JsonProperty] GFFResourcesCollection[] m_extraFixedRewardsRandomMatches; 

    [JsonIgnore]
    public SkinConfigScriptableObject[] FighterSkinColorsOverride { get; private set; }
    [JsonIgnore]
    public SeasonCombatCollection SeasonCombats { get; private set; }
    [JsonIgnore]
    public GameObject StartTable { get; private set; }

    /// <summary>
    /// Returns false for a null event; otherwise returns true whenever any single check below asks
    /// for configuration.
    /// </summary>
    public bool HasToConfigure(SerializableLiveEvent liveEvent)
    {
        bool requiresConfig = false;

        if (liveEvent != null)
        {
            int currentDay = GetCurrentDayIndex(liveEvent);
            LiveEventData liveEventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());

            if (liveEventData != null)
            {
                if (liveEventData.HasExtraData("PLAYED_DAY"))
                {
                    string savedDayStringIndex = liveEventData.GetExtraData("PLAYED_DAY");

                    // int.Parse throws if the stored value is not an integer.
                    int savedDay = int.Parse(savedDayStringIndex);

                    // currentDay is -1 while the event is not running, so any saved day differs
                    // from it and configuration is requested.
                    if (currentDay != savedDay)
                    {
                        requiresConfig = true;
                    }
                } else
                {
                    requiresConfig = true;
                }
            } else
            {
                requiresConfig = true;
            }

            // This check runs even when the day matches, so a chained match that is missing or has
            // no stages still forces configuration.
            if (liveEvent.GetChainedMatch() == null)
            {
                requiresConfig = true;
            } else if (liveEvent.GetChainedMatch().stages == null || liveEvent.GetChainedMatch().stages.Length == 0)
            {
                requiresConfig = true;
            }
        }

        return requiresConfig;
    }
    /// <summary>
    /// Each load is ANDed into success, so one failure makes the result false while the later loads
    /// still run. Outside the editor, FighterSkinColorsOverride is not assigned here.
    /// </summary>
    public bool ConfigureAssets()
    {
        bool success = true;
        bool result;

        SeasonCombats = LoadOne<SeasonCombatCollection>(m_randomCombatCollectionPath, out result);
        success &= result;
        StartTable  = LoadOne<GameObject>(m_startTablePath, out result);
        success &= result;

        if (Application.isEditor)
        {
            if (!string.IsNullOrEmpty(m_fighterSkinsPath))
            {
                FighterSkinColorsOverride = LoadAll<SkinConfigScriptableObject>(m_fighterSkinsPath, out result);
                success &= result;
            }
        }

        return success;
    }
    public SkinConfigScriptableObject GetRandomSkinConfig()
    {
        SkinConfigScriptableObject randomSkin = null;

        if (FighterSkinColorsOverride != null && FighterSkinColorsOverride.Length > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // within 0 to Length-1.
            randomSkin = FighterSkinColorsOverride[UnityEngine.Random.Range(0, FighterSkinColorsOverride.Length)];
        }
        return randomSkin;
    }
    public string GetRandomFighterName()
    {
        string fighterName = null;

        if (m_fighterNames != null && m_fighterNames.Length > 0)
        {
            fighterName = m_fighterNames[Random.Range(0, m_fighterNames.Length)];
        }

        return fighterName;
    }
    /// <summary>
    /// Counts whole periods since the start, for example 30 hours after the start with 12-hour
    /// periods gives 30/12 = 2.5, which floors to 2.
    /// </summary>
    public int GetCurrentDayIndex(SerializableLiveEvent liveEvent)
    {
        int currentDay = -1;

        if (liveEvent.HasStarted() && !liveEvent.HasFinished())
        {
            System.TimeSpan timeSpan = TimeManager.Instance.GetServerTime() - liveEvent.StartDateTime;

            float totalHours = (float)timeSpan.TotalHours / m_hoursToResetDaylyCombats;

            currentDay = Mathf.FloorToInt(totalHours);
        }

        return currentDay;
    }
    /// <summary>
    /// Measures back from the end date, so the periods line up with the event's end. For example,
    /// 30 hours left with 12-hour periods removes 2 periods and leaves 6 hours, which is 21600
    /// seconds.
    /// </summary>
    public double GetCurrentTimeLeftToResetDailyCombats(SerializableLiveEvent liveEvent)
    {
        System.TimeSpan timeSpan = liveEvent.EndDateTime - TimeManager.Instance.GetServerTime();

        // The cast truncates toward zero, so only whole reset periods are removed.
        int totalDays = (int)(timeSpan.TotalHours / m_hoursToResetDaylyCombats);
        double totalSeconds = timeSpan.TotalSeconds;

        // The factor 3600 converts the period length from hours to seconds.
        totalSeconds -= totalDays * (3600 * m_hoursToResetDaylyCombats);

        return totalSeconds;
    }
    public string GetCombatDecoration()
    {
        return m_scenarioDecorationPath;
    }
    public int GetDailyCombats()
    {
        return m_dailyCombats;
    }
    public string GetScenarioName()
    {
        return m_scenario;
    }
    public string GetStartTablePath()
    {
        return m_startTablePath;
    }
    public string GetFighterSkinsPath()
    {
        return m_fighterSkinsPath;
    }
    public GFFResourcesCollection[] GetExtraFixedRewards()
    {
        return m_extraFixedRewardsRandomMatches;
    }
    public string GetFightersPresetsPath()
    {
        return m_fighterPresetsPath;
    }
    public int GetHoursToResetDailyCombats()
    {
        return m_hoursToResetDaylyCombats;
    }

    #region PRIVATE
    /// <summary>
    /// Reports failure when nothing is found, but still returns the array it got.
    /// </summary>
    private T[] LoadAll<T>(string _path, out bool success) where T : UnityEngine.Object
    {
        success = true;
        T[] items = Resources.LoadAll<T>(_path);
        if (items == null || items.Length == 0)
        {
            success = false;
        }
        return items;
    }
    /// <summary>
    /// On failure the null item is still returned, so the assigned property becomes null.
    /// </summary>
    private T LoadOne<T>(string _path, out bool success) where T : UnityEngine.Object
    {
        success = true;
        T item = Resources.Load<T>(_path);
        if (item == null)
        {
            success = false;
        }
        return item;
    }
    #endregion
}
