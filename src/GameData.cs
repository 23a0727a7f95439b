using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's saved game (GameFSM.gameData): city buildings, fighters, inventories, tutorial
/// stages, progress and the task save, written by SaveGameManager as "GameData".
/// </summary>
[Serializable]
public class GameData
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
    public GameProgress progress = new GameProgress();
    public OnlineTaskManagerData taskSaveGame;

    public Dictionary<string, int> resources = new Dictionary<string, int>();
    public Dictionary<string, ScrambledInt> scrambledData;
    public Dictionary<string, int> orbs = new Dictionary<string, int>();
    public Dictionary<string, ScrambledInt> scrambledOrbs;

    /// <summary>Id of the user the data belongs to, set when it is sent as a snapshot.</summary>
    public string userId;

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
}
