/*
 * Holds one seasonal event's configuration for Newtonsoft.Json, which skips the members marked
 * JsonIgnore, and turns its text fields into runtime state. ConfigureDates parses the three date
 * strings into the DateTime properties and the two derived long fields. The preview, start, finish
 * and expiry checks and the day-index and reset-timer math all compare those properties against
 * TimeManager's server time, so ConfigureDates must run before them. ConfigureAssets,
 * ConfigureChest and ConfigureThemePrefabs load or test-load assets from Resources paths and
 * report failure through a bool, and the last two also through an appended error string. The
 * remaining getters return configured values or pick random entries.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

[Serializable]
public class SerializableSeasonEvent : CollectionEntry
{
    public enum Theme
    {
        None,
        Halloween,
        Christmas,
        ValentinsDay,
        HolyWeek
    }

    /// <summary>
    /// Selects which path LoadSeasonCustomPrefab loads from; that method rejects SpinConfiguratorSO
    /// and None with a logged error and a null result.
    /// </summary>
    public enum CustomPrefabType
    {
        None,
        CityPrefab,
        CityButtonPrefab,
        WorldMapPrefab,
        CombatPrefab,
        SpinConfiguratorSO
    }

    /// <summary>
    /// Editor-only note; JsonIgnore keeps it out of JSON in both directions.
    /// </summary>
    [TextArea]
    [JsonIgnore]
    public string developerNotes;

    /// <summary>
    /// Raw date text that ConfigureDates reads with DateTime.TryParse under the current culture;
    /// until then the DateTime properties below keep their default value.
    /// </summary>
    [Header("Basic configuration")]
    public string previewDateString;
    public string startDateString;
    public string endDateString;

    /// <summary>
    /// Set only by ConfigureDates. At their default of DateTime.MinValue, CanBePreviewed,
    /// HasStarted, HasFinished and HasExpired all return true for any later server time.
    /// </summary>
    [JsonIgnore]
    public DateTime PreviewDateTime { get; private set; }
    [JsonIgnore]
    public DateTime StartDateTime { get; private set; }
    [JsonIgnore]
    public DateTime EndDateTime { get; private set; }
    [JsonIgnore]
    public DateTime ExpireDateTime { get; private set; }

    /// <summary>
    /// Unix-time copies that ConfigureDates fills from the preview date and from the end date plus
    /// 15 days; the start and end dates have no such field.
    /// </summary>
    public long previewDate;
    public long expiredDate;

    public string titleKey;
    public string descriptionKey;
    public string singlePlayerEventWindowItemsNameKey;

    public int fixedSeed;
    public string imgUrl;
    public string itemsIconWindowPath;
    public string shielIconWindowPath;

    [Header("Season Event Info")]
    public Theme theme;
    public string scenario;
    public GFFResourcesCollection[] extraFixedRewardsAllMatches;
    public GFFResourcesCollection[] extraFixedRewardsSeasonEventMatches;
    public int dailyCombats;
    /// <summary>
    /// Length in hours of one daily-combat period; GetCurrentDayIndex and
    /// GetCurrentTimeLeftToResetDailyCombats divide by it, so it needs to be positive.
    /// </summary>
    public int hoursToResetDaylyCombats;

    [Header("Chest")]
    public ChestReward.ChestRewardInfo smallChestContent;
    public GFFResourcesCollection[] smallChestOpenCost;
    public GFFResourcesCollection[] smallChestResourcesToBuy;
    public ChestReward.ChestRewardInfo specialChestContent;
    public GFFResourcesCollection[] specialChestOpenCost;
    public GFFResourcesCollection[] specialChestResourcesToBuy;

    /// <summary>
    /// Filled by ConfigureAssets from fighterSkinsPath and read by GetRandomSkinConfig; null until
    /// ConfigureAssets runs.
    /// </summary>
    [JsonIgnore]
    public SkinConfigScriptableObject[] FighterSkinColorsOverride { get; private set; }
    [JsonIgnore]
    public SeasonCombatCollection SeasonCombats { get; private set; }
    [JsonIgnore]
    public GameObject StartTable { get; private set; }

    /// <summary>
    /// Loaded through ConfigureAssets, not through LoadSeasonCustomPrefab, which refuses this type.
    /// </summary>
    [JsonIgnore]
    public SpinConfigurator SpinConfiguratorSO { get; private set; }

    [Header("Special Weapons")]
    public string[] themeWeaponsPaths;

    [Header("Enemies Info")]
    public string[] fighterNames;

    [Header("Season Event Paths")]
    public string seasonCombatCollectionPath;
    public string fighterSkinsPath;
    public string fighterPresetsPath;
    public string themeCityPrefabPath;
    public string themeCityButtonPrefabPath;
    public string themeCombatPrefabPath;
    public string themeWorldMapPrefabPath;
    public string startTablePath;
    public string smallChestPrefabPath;
    public string specialChestPrefabPath;
    public string spinConfiguratorPath;

    /// <summary>
    /// Returns the id inherited from CollectionEntry, the same value that ToString and the
    /// load-error messages print.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetId()
    {
        return this.id;
    }

    /// <summary>
    /// Check if the there is available the event window.
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanBePreviewed()
    {
        // The comparison is inclusive: at the exact preview instant the window already counts as
        // available.
        return TimeManager.Instance.GetServerTime().CompareTo(this.PreviewDateTime) >= 0;
    }

    /// <summary>
    /// Check if the there is available the enter to the the event minigame.
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasStarted()
    {
        // HasStarted and HasFinished together bound the running period that GetCurrentDayIndex
        // uses.
        return TimeManager.Instance.GetServerTime().CompareTo(this.StartDateTime) >= 0;
    }

    /// <summary>
    /// Check if the minigame has Ended, thus cant enter to minigame.
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasFinished()
    {
        return TimeManager.Instance.GetServerTime().CompareTo(this.EndDateTime) >= 0;
    }

    /// <summary>
    /// ConfigureDates sets expiry to 15 days after EndDateTime, so HasFinished turns true well
    /// before this does.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasExpired()
    {
        return TimeManager.Instance.GetServerTime().CompareTo(this.ExpireDateTime) >= 0;
    }

    /// <summary>
    /// Load ui prefabs from path
    /// </summary>
    /// <param name="_prefabType"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GameObject LoadSeasonCustomPrefab(CustomPrefabType _prefabType)
    {
        GameObject prefab = null;
        // Each case loads with Resources.Load and casts with as, so both a missing asset and one
        // that is not a GameObject give null.
        switch (_prefabType)
        {
            case CustomPrefabType.CityPrefab:
                prefab = Resources.Load(themeCityPrefabPath) as GameObject;
                break;
            case CustomPrefabType.CityButtonPrefab:
                prefab = Resources.Load(themeCityButtonPrefabPath) as GameObject;
                break;
            case CustomPrefabType.CombatPrefab:
                prefab = Resources.Load(themeCombatPrefabPath) as GameObject;
                break;
            case CustomPrefabType.WorldMapPrefab:
                prefab = Resources.Load(themeWorldMapPrefabPath) as GameObject;
                break;
            // Refused here with an error; ConfigureAssets loads this asset as a SpinConfigurator
            // with LoadOne.
            case CustomPrefabType.SpinConfiguratorSO:
                Debug.LogError(string.Format("MAKE SURE YOU LOAD THIS TYPE ({0}) USING THE LoadCustomAsset", (int)_prefabType));
                break;
            // Reached by None and by any value outside the enum.
            default:
                Debug.LogError(string.Format("You try to load an unrecognize prefab type ({0})", (int)_prefabType));
                prefab = null;
                break;
        }

        return prefab;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Theme GetTheme()
    {
        return theme;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetCurrentDayIndex()
    {
        // Starts at -1 and is replaced only while the event is running, so the method returns -1
        // both before StartDateTime and from EndDateTime on.
        int currentDayIndex = -1;
        //If the event is ongoing
        if (HasStarted() == false)
        {
            currentDayIndex = -1;
        } 
        else if (HasFinished() == false)
        {
            // Example: 50 hours after start with a 24-hour period gives 50 / 24 = 2.08, floored to
            // day index 2; the first period is index 0.
            var timeSpan = TimeManager.Instance.GetServerTime() - StartDateTime;
            float days = (float)timeSpan.TotalHours / hoursToResetDaylyCombats;
            currentDayIndex = Mathf.FloorToInt(days);//通过(当前时间-开始时间)/间隔时间
        }

        return currentDayIndex;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double GetCurrentTimeLeftToResetDailyCombats()
    {
        // Periods are counted back from EndDateTime, not forward from StartDateTime, so the result
        // is the time until the next boundary lying a whole number of periods before the end;
        // after EndDateTime the span and the result are negative.
        var timeSpan = EndDateTime - TimeManager.Instance.GetServerTime();
        var days = (int)(timeSpan.TotalHours / hoursToResetDaylyCombats);//的总天数按（Double）。全天返回的 TotalDays 属性分数部分 
        double seconds = timeSpan.TotalSeconds;                                                               //由间隔转的总秒数
        // Subtracts whole reset intervals, e.g. 2.5 days left with a 24-hour reset leaves
        // 0.5 days, or 43200 seconds; with a 12-hour reset, 30 hours left leaves 6 hours.
        seconds -= days * 3600 * hoursToResetDaylyCombats;
        return seconds;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SkinConfigScriptableObject GetRandomSkinConfig()
    {
        SkinConfigScriptableObject skinConfig = null;
        // Returns null when ConfigureAssets has not run or found no skins; Random.Range with int
        // arguments excludes the upper bound, so every index drawn is in range.
        if (FighterSkinColorsOverride != null && FighterSkinColorsOverride.Length > 0)
        {
            skinConfig = FighterSkinColorsOverride[UnityEngine.Random.Range(0, FighterSkinColorsOverride.Length)];
        }
        return skinConfig;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetRandomFighterName()
    {
        string randomFighterName = null;
        // Null for a missing or empty name list; otherwise each name is equally likely.
        if (fighterNames != null && fighterNames.Length > 0)
        {
            randomFighterName = fighterNames[UnityEngine.Random.Range(0, fighterNames.Length)];
        }
        return randomFighterName;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetSmallChestPath()
    {
        return smallChestPrefabPath;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ChestReward.ChestRewardInfo GetSmallChestContent()
    {
        return smallChestContent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetSmallChestOpenCost()
    {
        return smallChestOpenCost;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetSmallChestResourcesToBuy()
    {
        return smallChestResourcesToBuy;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetSpecialChestPath()
    {
        return specialChestPrefabPath;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public ChestReward.ChestRewardInfo GetSpecialChestContent()
    {
        return specialChestContent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetSpecialChestOpenCost()
    {
        return specialChestOpenCost;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetSpecialChestResourcesToBuy()
    {
        return specialChestResourcesToBuy;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string[] GetThemeWeaponsPaths()
    {
        return themeWeaponsPaths;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetFixedRewardForAllTheCombats()
    {
        return extraFixedRewardsAllMatches;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetFixedRewardForSeasonEventCombats()
    {
        return extraFixedRewardsSeasonEventMatches;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ConfigureDates()
    {
        DateTime previewDateTime = DateTime.MinValue;
        DateTime startDateTime = DateTime.MinValue;
        DateTime endDateTime = DateTime.MinValue;

        // All three strings are parsed before any property changes; a string that fails to parse
        // leaves its properties, and their long copies, at their previous values.
        bool canParsePreviewDate = DateTime.TryParse(this.previewDateString, out previewDateTime);
        bool canParseStartDate = DateTime.TryParse(this.startDateString, out startDateTime);
        bool canParseEndDate = DateTime.TryParse(this.endDateString, out endDateTime);

        if (canParsePreviewDate)
        {
            this.PreviewDateTime = previewDateTime;
            this.previewDate = this.PreviewDateTime.ToUnixTime();
        }

        if (canParseStartDate)
        {
            this.StartDateTime = startDateTime;
        }

        if (canParseEndDate)
        {
            this.EndDateTime = endDateTime;
            // Expiry keeps the end's time of day, e.g. an end at 18:00 gives an expiry at 18:00
            // fifteen days later.
            this.ExpireDateTime = endDateTime.AddDays(15d);
            this.expiredDate = endDateTime.AddDays(15d).ToUnixTime();
        }

        // True only when all three strings parsed, though the ones that did parse have already
        // been applied when it returns false.
        return (canParsePreviewDate && canParseStartDate && canParseEndDate);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ConfigureAssets()
    {
        // Every load runs even after an earlier failure, so one call logs all bad paths, and
        // success ends true only if all four loaded. A failed load leaves its property null, or
        // null or empty for the skin array.
        var success = true;

        FighterSkinColorsOverride = LoadAll<SkinConfigScriptableObject>(fighterSkinsPath, out bool result);
        success &= result;

        SeasonCombats = LoadOne<SeasonCombatCollection>(seasonCombatCollectionPath, out result);
        success &= result;

        StartTable = LoadOne<GameObject>(startTablePath, out result);
        success &= result;

        SpinConfiguratorSO = LoadOne<SpinConfigurator>(spinConfiguratorPath, out result);
        success &= result;

        return success;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ConfigureChest(ref string _error)
    {
        // Both chests are checked even if the first fails, so _error collects every problem; the
        // loaded prefabs are only tested, not kept.
        var success = true;

        GameObject prefabResources = null;
        prefabResources = Resources.Load(GetSpecialChestPath()) as GameObject;
        if (prefabResources == null)
        {
            success = false;
            // Messages are appended with surrounding spaces, so several failures stay readable in
            // one string.
            _error += " The special chest prefab can't load ";
        }

        prefabResources = null;
        prefabResources = Resources.Load(GetSmallChestPath()) as GameObject;
        if (prefabResources == null)
        {
            success = false;
            _error += " The small chest prefab can't load ";
        }

        return success;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ConfigureThemePrefabs(ref string _error)
    {
        // Test-loads the four theme prefabs through LoadSeasonCustomPrefab, appending one message
        // per failure to _error; the prefabs themselves are discarded.
        var success = true;
        GameObject prefabResources = null;

        prefabResources = LoadSeasonCustomPrefab(CustomPrefabType.CityPrefab);
        if (prefabResources == null)
        {
            success = false;
            _error += " The City Prefab can't load ";
        }

        prefabResources = null;
        prefabResources = LoadSeasonCustomPrefab(CustomPrefabType.CityButtonPrefab);
        if (prefabResources == null)
        {
            success = false;
            _error += " The City Button Prefab can't load ";
        }

        prefabResources = null;
        prefabResources = LoadSeasonCustomPrefab(CustomPrefabType.CombatPrefab);
        if (prefabResources == null)
        {
            success = false;
            _error += " The Combat Decoration Prefab can't load ";
        }

        prefabResources = null;
        prefabResources = LoadSeasonCustomPrefab(CustomPrefabType.WorldMapPrefab);
        if (prefabResources == null)
        {
            success = false;
            _error += " The World Map Building Prefab can't load ";
        }

        return success;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public long ToEpoch(DateTime dateTime)
    {
        // Counts milliseconds, not seconds, since the Unix epoch: one day after it gives
        // 86,400,000 and earlier times give negative values. DateTime subtraction ignores Kind, so
        // the input is taken as already in the epoch's time zone.
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        double timestamp = (dateTime - epochStart).TotalMilliseconds;
        return (long)timestamp;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        return string.Format("[SerializableSeasonEvent: PreviewDateTime={0}, StartDateTime={1}, EndDateTime={2}, ExpireDateTime={3}] Title: {4} Id: {5}", PreviewDateTime, StartDateTime, EndDateTime, ExpireDateTime, titleKey, id);
    }

    /// <summary>
    /// Logs the path and event id and sets success to false when nothing of type T is found; the
    /// result is still returned and may be null or empty.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private T[] LoadAll<T>(string _path, out bool success) where T : UnityEngine.Object
    {
        success = true;
        T[] loadedResult = Resources.LoadAll<T>(_path);
        if (loadedResult == null || loadedResult.Length == 0)
        {
            success = false;
            Debug.LogErrorFormat("The season event  path {0} to load the resources was a bad path (id={1})", _path, id);
        }
        return loadedResult;
    }

    /// <summary>
    /// Works like LoadAll for a single asset: a null result sets success to false and logs an
    /// error.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private T LoadOne<T>(string _path, out bool success) where T : UnityEngine.Object
    {
        success = true;
        T loadedResult = Resources.Load<T>(_path);
        if (loadedResult == null)
        {
            success = false;
            Debug.LogErrorFormat("The season event  path {0} to load the resources was a bad path (id={1})", _path, id);
        }
        return loadedResult;
    }
}
