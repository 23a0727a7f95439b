using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The city's jobs, typed to the Player as a player touches them, from the city past the first combat.
public class CityJobsTests
{
    readonly List<string> told = new List<string>();

    void Type(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, told.Add);
    }

    static int Resource(ResourceTypes _type) { return GFFResourcesManager.Instance.GetResource(_type); }

    static Building Find(string _name) { return CityManager.Instance.buildingsInsideCity.First(building => building != null && building.name.StartsWith(_name)); }

    /// <summary>The city's starting tutorial (naming, the residence built and tapped), then the statue tutorial's first gladiator.</summary>
    void PastTheCityTutorials()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        Type("tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton", "tap buildButton", "tap GLADIATORS",
            "tap ConstructionInfo/buildButton", "tap okButton", "wait 60", "tap GladiatorResidence", "wait 5",
            "tap nextButton", "tap GladiatorResidence", "tap hireGladiatorButton", "tap nextButton", "tap buyHardButton", "wait 3", "tap openButton", "wait 5",
            "tap hireFighterButton", "wait 3", "tap okButton", "wait 3", "tap exitButton", "wait 15");
        Assert.False(Tutorial.Instance.IsSomeTutorialActive());
    }

    [Fact]
    public void AGoldMineIsBuiltUpgradedAndSpedUpByTapsAndOneThePlayerCannotPayIsRefused()
    {
        PastTheCityTutorials();
        int wood = Resource(ResourceTypes.WOOD);
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine");
        Building mine = Find("GoldMine");
        Assert.Equal(1, mine.GetLevel());
        Assert.Equal(wood - 100, Resource(ResourceTypes.WOOD));

        // The warehouse costs more than the storage holds: the buy window says so, and the building is not placed.
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#8", "tap okButton");
        Assert.Contains(Screen(), line => line.EndsWith("/buyHardWindow/messageTxt: \"You lack the resources to build Warehouse. Buy them with hard coins?\""));
        Type("tap buyHardWindow/closeButton");
        Assert.DoesNotContain(CityManager.Instance.buildingsInsideCity, building => building != null && building.name.StartsWith("Warehouse"));

        Type("tap GoldMine", "tap upgradeButton", "tap MultiResourceButton/buyButton");
        Assert.Equal(wood - 300, Resource(ResourceTypes.WOOD));
        // The rock's clearing pays for the speed-up in hard coins, through the buy window's confirmation.
        Type("tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton");
        Assert.Equal(20, Resource(ResourceTypes.HARD_COIN));
        Type("tap GoldMine", "tap hardCoinButton/buyHardButton", "tap resourcesButton");
        Assert.Equal(2, mine.GetLevel());
        Assert.Equal(19, Resource(ResourceTypes.HARD_COIN));
    }

    [Fact]
    public void AGoldMineMakesGoldUpToItsCapacityAndAFullStorageIsSaid()
    {
        PastTheCityTutorials();
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine");
        ProductionBuilding mine = (ProductionBuilding)Find("GoldMine");
        // Level 1 holds 100 (not twice its capacity); an hour's wait fills it, no more.
        Assert.Equal(100, mine.GetCapacity());
        Type("tap Floor", "wait 3600");
        Assert.Equal(100, mine.GetStoredResources());
        int gold = Resource(ResourceTypes.GOLD);
        Type("tap Floor", "tap GoldMine");
        Assert.Equal(gold + 100, Resource(ResourceTypes.GOLD));
        Type("tap Floor", "wait 3600", "tap GoldMine");
        Assert.Equal(1000, Resource(ResourceTypes.GOLD));
        Assert.Equal(100, mine.GetStoredResources());
        Assert.Contains(Screen(), line => line.Contains("\"Your gold storage is full.\""));
    }

    List<string> Screen()
    {
        int from = told.Count;
        Type("screen");
        return told.Skip(from).ToList();
    }
}
