using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the achievement missions, feeds them the values the game reports by name, and keeps their
/// saved progress (AchievementsDataModel) in the player prefs.
/// </summary>
public partial class AchievementsManager : MonoBehaviour
{
    private const string SAVE_KEY = "AchievementsData";
    private const string CITY_LEVEL_ACHIEVEMENT = "CITY_LEVEL_ACHIEVEMENT";

    private static AchievementsManager instance;

    /// <summary>
    /// The instance made from the game prefabs; without one, a bare manager is made so callers on
    /// the boot path find it.
    /// </summary>
    public static AchievementsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AchievementsManager>();
                if (instance == null)
                {
                    GameObject go = new GameObject("AchievementsManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AchievementsManager>();
                }
            }
            return instance;
        }
    }

    public event AchievementMission.MissionUnlockedHandler AchievementUnlockedEvent;

    public List<AchievementMission> achievements = new List<AchievementMission>();
    public string quantityLocalizationTag = "{QUANTITY}";
    public bool allCompleted;

    public AchievementsDataModel SavedData { get; private set; }

    private bool achievementsSystemEnabled = true;
    private bool saveGameEnabled = true;
    private readonly List<AchievementMission> completedInLastGame = new List<AchievementMission>();

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Loads the saved progress and hands each mission its entry.
    /// </summary>
    public void Initialize()
    {
        string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        SavedData = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<AchievementsDataModel>(json);
        if (SavedData == null)
            SavedData = new AchievementsDataModel();
        if (SavedData.achievements == null)
            SavedData.achievements = new Dictionary<string, AchievementsDataModel.AchievementData>();
        if (SavedData.pendingRewards == null)
            SavedData.pendingRewards = new Dictionary<string, int>();

        foreach (AchievementMission mission in achievements)
        {
            if (mission == null)
                continue;

            if (!SavedData.achievements.ContainsKey(mission.achievementUniqueId))
                SavedData.achievements.Add(mission.achievementUniqueId, new AchievementsDataModel.AchievementData { lockedLevel = -1 });

            mission._Initialize(SavedData.achievements[mission.achievementUniqueId]);
            mission.MissionUnlockedEvent -= HandleMissionUnlocked;
            mission.MissionUnlockedEvent += HandleMissionUnlocked;
        }
    }

    private void HandleMissionUnlocked(AchievementMission _mission)
    {
        completedInLastGame.Add(_mission);

        if (AchievementUnlockedEvent != null)
            AchievementUnlockedEvent(_mission);
    }

    private AchievementMission Find(string _name)
    {
        return achievements.Find(x => x != null && x.name == _name);
    }

    public void IncreaseValue(string _name, float _value = 1)
    {
        AchievementMission mission = Find(_name);
        if (!achievementsSystemEnabled || mission == null)
            return;

        if (mission.IncreaseValue(_value))
            Save();
    }

    public void SetValue(string _name, float _value)
    {
        AchievementMission mission = Find(_name);
        if (!achievementsSystemEnabled || mission == null)
            return;

        if (mission.SetValue(_value))
            Save();
    }

    public void SetCityLevel(int _level)
    {
        SetValue(CITY_LEVEL_ACHIEVEMENT, _level);
    }

    public void ToggleAchievementsSystem(bool _enabled)
    {
        achievementsSystemEnabled = _enabled;
    }

    public bool GetToggleAchievementsSystem()
    {
        return achievementsSystemEnabled;
    }

    /// <summary>
    /// Off while a fight runs: progress is kept in memory, the missions completed meanwhile are
    /// remembered for the results, and it is all saved when saving is switched on again.
    /// </summary>
    public void ToggleSaveGame(bool _enabled)
    {
        saveGameEnabled = _enabled;

        if (_enabled)
        {
            Save();
        }
        else
        {
            completedInLastGame.Clear();
            foreach (AchievementMission mission in achievements)
            {
                if (mission != null)
                    mission.CacheValuesBeforePlaying();
            }
        }
    }

    public bool AchievementWasCompletedInLastGame(AchievementMission _mission)
    {
        return completedInLastGame.Contains(_mission);
    }

    /// <summary>
    /// The missions of a category, but for those whose unique id is listed in _excludedIds.
    /// </summary>
    public List<AchievementMission> GetListByCategory(AchievementMission.GLOBAL_DIFFICULTY _category, params string[] _excludedIds)
    {
        return achievements.FindAll(x => x != null && x.category == _category && System.Array.IndexOf(_excludedIds, x.achievementUniqueId) < 0);
    }

    /// <summary>
    /// How many basic achievements have a reward waiting to be claimed.
    /// </summary>
    public int ChekforPendingToClaimAchievements()
    {
        int pending = 0;
        foreach (AchievementMission mission in GetListByCategory(AchievementMission.GLOBAL_DIFFICULTY.BASIC))
        {
            if (mission.GetLastPendingReward() != -1)
                pending++;
        }
        return pending;
    }

    public void MarkAchievementsWithRetroActivity()
    {
        foreach (AchievementMission mission in achievements)
        {
            if (mission != null)
                mission.SetRetroActivity();
        }
        Save();
    }

    private void Save()
    {
        if (!saveGameEnabled || SavedData == null)
            return;

        PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(SavedData));
        PlayerPrefs.Save();
    }
}
