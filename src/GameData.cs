using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's saved game (GameFSM.gameData): city buildings, fighters, inventories, tutorial
/// stages, progress and the task save, written by SaveGameManager as "GameData".
/// </summary>
[Serializable]
public partial class GameData
{
    public static readonly string NAME = "GameData";

    public string gameVersion;
    public DateTime lastUpdateDateTime;
    public DateTime m_createUserDate;

    public List<FighterData> fighters = new List<FighterData>();
    public Dictionary<string, BuildingData> buildings = new Dictionary<string, BuildingData>();
    public Dictionary<Type, Tutorial.TutorialSaveInfo> tutorialStages = new Dictionary<Type, Tutorial.TutorialSaveInfo>();
    public Inventory<EquipableItemData> armory = new Inventory<EquipableItemData>();
    public Inventory<ConsumableItemData> inventoryConsumable = new Inventory<ConsumableItemData>();
    public GameProgress progress = new GameProgress { campaignProgress = new Dictionary<string, GameProgress.CampaignProgress>() };
    public OnlineTaskManagerData taskSaveGame;

    public Dictionary<string, int> resources = new Dictionary<string, int>();
    public Dictionary<string, ScrambledInt> scrambledData = new Dictionary<string, ScrambledInt>();
    public Dictionary<string, int> orbs = new Dictionary<string, int>();
    public Dictionary<string, ScrambledInt> scrambledOrbs = new Dictionary<string, ScrambledInt>();

    /// <summary>Id of the user the data belongs to, set when it is sent as a snapshot.</summary>
    public string userId;

    public List<MultiplayerEventData> multiplayerEvents = new List<MultiplayerEventData>();
    public Dictionary<string, LiveEventData> liveEvents = new Dictionary<string, LiveEventData>();
    /// <summary>When each rival was last fought, by event and rival id.</summary>
    public Dictionary<string, Dictionary<string, DateTime>> lastFights = new Dictionary<string, Dictionary<string, DateTime>>();

    /// <summary>Skills a fighter's level-up lets the player choose from, by fighter id, and the skill level they were offered at.</summary>
    public Dictionary<string, string[]> pendingSkillsToSelect = new Dictionary<string, string[]>();
    public int pendingSkillsLevel;
    /// <summary>When each merchant chest was last opened, by chest id.</summary>
    public Dictionary<string, DateTime> merchantChestOpeningTime = new Dictionary<string, DateTime>();
    /// <summary>Draws counted per loot table, by table id.</summary>
    public Dictionary<string, int> lootTablesCounters = new Dictionary<string, int>();

    public bool isStarterPackConsumed;
    public bool isSpecialOfferSet;
    public bool isSecurityOfferActivate;
    public bool isClaimedAttributionGift;
    /// <summary>Campaign ids of the special offers already consumed.</summary>
    public List<string> specialOffersCampaingsIdConsumed = new List<string>();
    public bool isOrbsRequestActive;
    public DateTime orbsRequestDate;
    public int hardCoinEarnedSinceLimiterReset;
    public DateTime timeToInitHardCoinsLimier;
    public bool isXenaAvailable;
    /// <summary>Name of the boss match of the map's current boss.</summary>
    public string currentBossLevel;
    public string lastAvailableStoryMission;
    /// <summary>Times the fighter and the combat AR tutorials were shown.</summary>
    public int fighterArTutorialDone;
    public int combatArTutorialDone;
    public int clanLevel;

    public string clanName;
    public string bannerBase64;
    public Dictionary<string, int> saveGameStats = new Dictionary<string, int>();

    /// <summary>The fighters' names, joined, as the backend lists them with the player.</summary>
    public string fightersName;

    public void InitArmory(int _capacity, bool _enableOverflow)
    {
        armory.Init(_capacity, _enableOverflow);
    }

    public void InitInventoryConsumable(int _capacity, bool _enableOverflow)
    {
        inventoryConsumable.Init(_capacity, _enableOverflow);
    }

    public void UpdateGameVersion()
    {
        gameVersion = GameFSM.Instance.gameVersion;
    }

    public void SetFightersName()
    {
        fightersName = string.Join(",", fighters.Select(f => f.name).ToArray());
    }

    public string GetFightersName()
    {
        return fightersName;
    }

    public FighterData GetFighter(string _id)
    {
        return fighters.Find(f => f.id == _id);
    }

    public Dictionary<string, BuildingData> GetAllBuildings()
    {
        return buildings;
    }

    public void RemoveBuilding(string _id)
    {
        buildings.Remove(_id);
    }

    public void SetResources(Dictionary<string, int> _resources)
    {
        resources = _resources;
    }

    public void SetOrbs(Dictionary<string, int> _orbs)
    {
        orbs = _orbs;
    }

    /// <summary>The three fighters with the most power, strongest first.</summary>
    public List<FighterData> GetBest3Fighters()
    {
        return fighters.OrderByDescending(f => f.power).Take(3).ToList();
    }

    /// <summary>The player's power: the summed power of the best three fighters.</summary>
    public int GetBestFightersPower(bool _unSafeValue = false)
    {
        return GetBest3Fighters().Sum(f => f.power);
    }

    /// <summary>Adds to the data what a reader of it alone needs: whose it is and the fighters' names.</summary>
    public void FillExtraData(UserInfo _userInfo)
    {
        userId = _userInfo.GetUserId(false);
        SetFightersName();
    }

    public string Serialize(Newtonsoft.Json.JsonSerializerSettings _settings)
    {
        return GFFSerializator<GameData>.Serialize(this, _settings);
    }

    public MultiplayerEventData SearchMultiplayerEvent(string _eventId)
    {
        return multiplayerEvents.Find(e => e.eventId == _eventId);
    }

    public void UpdateOrCreateMultiplayerEvent(MultiplayerEventData _eventData)
    {
        multiplayerEvents.RemoveAll(e => e.eventId == _eventData.eventId);
        multiplayerEvents.Add(_eventData);
    }

    public LiveEventData GetLiveEventData(string _eventId)
    {
        LiveEventData data;
        if (_eventId == null)
            return null;
        // Callers name an event by its own id too: its run's data is kept under its id and end date (GetEventDataID).
        return liveEvents.TryGetValue(_eventId, out data) ? data : liveEvents.Values.LastOrDefault(e => e.eventId.StartsWith(_eventId + "_"));
    }

    public bool IsJoinedToSinglePlayerEvent(string _eventId)
    {
        LiveEventData data = GetLiveEventData(_eventId);
        return data != null && data.joined;
    }

    public void JoinToSinglePlayerEvent(SerializableLiveEvent _event)
    {
        string id = _event.GetEventDataID();
        LiveEventData data = GetLiveEventData(id);
        if (data == null)
        {
            data = new LiveEventData { eventId = id };
            liveEvents[id] = data;
        }
        data.joined = true;
    }

    public void AddPlayerToLastFightList(string _eventId, string _userId, DateTime _date)
    {
        Dictionary<string, DateTime> fights;
        if (!lastFights.TryGetValue(_eventId, out fights))
        {
            fights = new Dictionary<string, DateTime>();
            lastFights[_eventId] = fights;
        }
        fights[_userId] = _date;
    }

    /// <summary>Time since the rival was last fought in the event; MaxValue when never.</summary>
    public TimeSpan CheckLastFight(string _eventId, string _userId, DateTime _now)
    {
        Dictionary<string, DateTime> fights;
        DateTime date;
        if (lastFights.TryGetValue(_eventId, out fights) && fights.TryGetValue(_userId, out date))
            return _now - date;
        return TimeSpan.MaxValue;
    }

    /// <summary>Forgets the fights of the event older than the given seconds.</summary>
    public void ClearLastFights(string _eventId, float _seconds, DateTime _now)
    {
        Dictionary<string, DateTime> fights;
        if (!lastFights.TryGetValue(_eventId, out fights))
            return;
        foreach (string userId in fights.Keys.ToList())
        {
            if ((_now - fights[userId]).TotalSeconds >= _seconds)
                fights.Remove(userId);
        }
    }

    public BuildingData GetBuilding(string _id)
    {
        BuildingData building;
        return buildings.TryGetValue(_id, out building) ? building : null;
    }

    public void AddPendingSkill(string _fighterId, string[] _skillIds, int _level)
    {
        pendingSkillsToSelect[_fighterId] = _skillIds;
        pendingSkillsLevel = _level;
    }

    public void ResetLootTablesCounters()
    {
        lootTablesCounters.Clear();
    }

    public Dictionary<string, string[]> GetAllPendingSkills()
    {
        return pendingSkillsToSelect;
    }

    public string[] GetPendingSkills(string _fighterId)
    {
        string[] skills;
        return pendingSkillsToSelect.TryGetValue(_fighterId, out skills) ? skills : null;
    }

    public int GetPendingSkillsLevel()
    {
        return pendingSkillsLevel;
    }

    public bool FighterHasPendingSkills(string _fighterId)
    {
        return pendingSkillsToSelect.ContainsKey(_fighterId);
    }

    public void RemovePendingSkills(string _fighterId)
    {
        pendingSkillsToSelect.Remove(_fighterId);
    }

    public void AddFighter(FighterData _fighter)
    {
        fighters.Add(_fighter);
    }

    public void RemoveFighter(FighterData _fighter)
    {
        fighters.Remove(_fighter);
        RemovePendingSkills(_fighter.id);
    }

    /// <summary>The buildings made from the prefab of that name.</summary>
    public BuildingData[] GetBuildingsByName(string _prefabName)
    {
        return buildings.Values.Where(b => b.originalPrefab == _prefabName).ToArray();
    }

    public int[] GetBuildingLevels(string _prefabName)
    {
        return GetBuildingsByName(_prefabName).Select(b => b.level).ToArray();
    }

    /// <summary>Level of the headquarters; 0 before it is built.</summary>
    public int GetHqLevel()
    {
        int[] levels = GetBuildingLevels("Headquarters");
        return levels.Length > 0 ? levels.Max() : 0;
    }

    public bool AddConsumableItem(ConsumableItemData _item, bool _isNew = false)
    {
        return inventoryConsumable.AddItem(_item, _isNew);
    }

    public void RemoveConsumableItem(ConsumableItemData _item, bool _canBeRecovered = true)
    {
        inventoryConsumable.RemoveItem(_item, _canBeRecovered);
    }

    public void RemoveArmoryItem(EquipableItemData _item, bool _canBeRecovered = true)
    {
        armory.RemoveItem(_item, _canBeRecovered);
    }

    public void RemoveArmoryItem(string _id)
    {
        armory.RemoveItem(_id);
    }

    public bool IsTutorialCompleted(Type _tutorialStage)
    {
        Tutorial.TutorialSaveInfo info;
        return tutorialStages.TryGetValue(_tutorialStage, out info) && info.consumed;
    }

    /// <summary>The same, for a tutorial stage named by its class name.</summary>
    public bool IsTutorialCompleted(string _tutorialStageName)
    {
        return tutorialStages.Any(stage => stage.Key.Name == _tutorialStageName && stage.Value.consumed);
    }

    public bool IsXenaAvailable()
    {
        return isXenaAvailable;
    }

    /// <summary>Replaces the player's data with serialized game data, saves it and restarts the game on it.</summary>
    public static void DeserializeAndReload(string _serializedData)
    {
        GameData data = GFFSerializator<GameData>.Deserialize(_serializedData);
        if (data == null)
            return;
        GameFSM.gameData = LocalSaveGame<GameData>.OverwriteData(data);
        SaveGameManager.Instance.ForceLocalSave();
        GameFSM.Instance.RestartGame();
    }
}
