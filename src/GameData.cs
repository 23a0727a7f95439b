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
}
