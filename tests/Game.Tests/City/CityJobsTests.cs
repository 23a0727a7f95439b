using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The city's jobs, typed to the Player as a player touches them, from a new player's city (gold 925, wood 950).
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

    [Fact]
    public void AGoldMineIsBuiltUpgradedAndSpedUpByTapsAndOneThePlayerCannotPayIsRefused()
    {
        NewPlayer.InTheCity();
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
    public void TheBuyWindowOfABuildingWaitingForAnotherStillAsksForWhatItLacksOnceThatOneIsBuilt()
    {
        NewPlayer.InTheCity();
        // The warehouse asked for while the gold mine takes the one construction slot; the mine's build ends under its buy window.
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton",
            "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#8", "tap okButton", "wait 30");
        Assert.DoesNotContain(CityManager.Instance.buildingsInsideCity, building => building != null && building.name.StartsWith("Warehouse"));
        Assert.Contains(Screen(), line => line.Contains("/hardCostLabel: \"") && !line.EndsWith("/hardCostLabel: \"0\""));
    }

    [Fact]
    public void ABuildingLeftBuildingWhenTheGameQuitsGoesOnOnTheNextStart()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton");
        Engine.NextStart();
        Program.Boot(_ => { });
        // Its task finds its properties again (the progress bar's icon), so the city's HUD starts whole.
        Assert.DoesNotContain(logged, line => line.Contains("NullReferenceException"));
        Type("wait 30", "tap GoldMine");
        Assert.Equal(1, Find("GoldMine").GetLevel());
        // One harvest icon: the city's load made none for the mine still being built.
        Assert.Contains("  touch CityHud/Hud/FLOATING_BACK/harvestIcon", Screen());
    }

    [Fact]
    public void ABuildingDraggedOntoItsArrowStandsThereOnTheNextStart()
    {
        NewPlayer.InTheCity();
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine", "tap GoldMine");
        Vector3 from = Find("GoldMine").transform.position;
        Type("drag GoldMine arrow#2", "tap GoldMine", "tap Floor");
        Vector3 to = Find("GoldMine").transform.position;
        Assert.NotEqual(from, to);
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(to, Find("GoldMine").transform.position);
    }

    [Fact]
    public void TheOptionsWindowsMusicSwitchTurnedOffIsKeptOnTheNextStart()
    {
        NewPlayer.InTheCity();
        Type("tap Flag/xBtn", "tap settingsBtn", "tap musicToggle/btn", "tap optionWindow/closeButton");
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(0f, SoundManager.Instance.GetMusicVolume());
        Type("tap Flag/xBtn", "tap settingsBtn");
        Assert.Contains(Screen(), line => line.EndsWith("musicToggle/toggleTxt: \"OFF\""));
    }

    [Fact]
    public void AGoldMineMakesGoldUpToItsCapacityAndAFullStorageIsSaid()
    {
        NewPlayer.InTheCity();
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine");
        ProductionBuilding mine = (ProductionBuilding)Find("GoldMine");
        // Level 1 holds 100 (not twice its capacity); an hour's wait fills it, no more.
        Assert.Equal(100, mine.GetCapacity());
        Type("tap Floor", "wait 3600");
        Assert.Equal(100, mine.GetStoredResources());
        // Collected by its harvest icon into a storage of 1000 (925 held): it fills.
        Type("tap harvestIcon");
        Assert.Equal(1000, Resource(ResourceTypes.GOLD));
        Type("wait 3600", "tap harvestIcon");
        Assert.Equal(100, mine.GetStoredResources());
        Assert.Contains(Screen(), line => line.Contains("\"Your gold storage is full.\""));
    }

    [Fact]
    public void TheAlchemistTurnsWoodIntoGoldUpToWhatTheGoldStorageHolds()
    {
        NewPlayer.InTheCity();
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#1", "tap okButton", "wait 30", "tap Alchemist", "tap specialButton",
            "tap WOOD/m_resourceSlider");
        // Half the wood's slider: 472 wood, 4 a gold.
        Assert.Contains(Screen(), line => line.EndsWith("/alchemisWindow/m_goldTotalToSum: \"+118\""));
        // Its end would make more gold than the storage holds (825 of 1000): the slider stops where it is full.
        Type("drag WOOD/m_resourceSlider WOOD/m_resourceRatio");
        Assert.Contains(Screen(), line => line.EndsWith("/alchemisWindow/WOOD/m_currentResourceQuantity: \"700\""));
        Type("tap m_convertButton");
        Assert.Equal(1000, Resource(ResourceTypes.GOLD));
        Assert.Equal(250, Resource(ResourceTypes.WOOD));
    }

    /// <summary>The city's second level (a gold mine built and upgraded, an alchemist built), then the headquarters' second.</summary>
    internal static readonly string[] HeadquartersLevelTwo =
    {
        "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine",
        "tap upgradeButton", "tap MultiResourceButton/buyButton", "wait 120", "tap GoldMine",
        "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#1", "tap okButton", "wait 30", "tap Alchemist", "tap levelUpWindow/closeButton",
        "tap Headquarters", "tap upgradeButton", "tap MultiResourceButton/buyButton", "wait 600", "tap Headquarters",
    };

    [Fact]
    public void TheCaravanBuiltAtHeadquartersLevelTwoOpensTheMapsNextPathAndItsUpgradeIsPaidAsBuilt()
    {
        NewPlayer.InTheCity();
        // On the map, the caravan's button at the last path says what it takes to go further.
        Type("tap divisionChangeWindow/closeButton", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton", "tap caravanUpgradePrefab");
        Assert.Contains(Screen(), line => line.EndsWith("/ErrorMessage: \"Upgrade the caravan to level 1 to travel further\""));
        Type("tap cityBtn", "wait 5");
        Type(HeadquartersLevelTwo);
        Assert.Equal(2, Find("Headquarters").GetLevel());
        // (Its level brings the heroes' residence's lesson: its dialog, the build button, the build window's gladiators' tab.)
        Type("tap nextButton", "tap buildButton", "tap GLADIATORS", "tap NONE", "tap ConstructionInfo/buildButton#2", "tap okButton", "wait 30", "tap Caravan");
        Assert.Equal(1, Find("Caravan").GetLevel());
        // Its upgrade (200 gold, 200 wood) with 50 wood left: the buy window asks for hard coins.
        Type("tap upgradeButton");
        Assert.Contains(Screen(), line => line.EndsWith("/buildingSelectedWindow/referenceSlate/message: \"Travel distance\""));
        Type("tap MultiResourceButton/buyButton");
        Assert.Contains(Screen(), line => line.EndsWith("/buyHardWindow/messageTxt: \"You lack the resources to build Caravan. Buy them with hard coins?\""));
        Type("tap buyHardWindow/closeButton", "tap buildingSelectedWindow/closeButton", "tap mapButton", "wait 5");
        Assert.True(MapManager.Instance.paths[1].isUnlocked);
        // The map's last path is reached: its caravan button goes.
        Assert.DoesNotContain(Screen(), line => line.Contains("caravanUpgradePrefab"));
    }

    [Fact]
    public void BackFromTheMapABuildingBuiltInTheCityGetsOneHarvestIcon()
    {
        NewPlayer.InTheCity();
        Type("tap divisionChangeWindow/closeButton", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton", "tap cityBtn", "wait 5");
        Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine");
        // The HUD heard the city's set-up once on its return, so the mine's end of building made one icon.
        Assert.Contains("  touch CityHud/Hud/FLOATING_BACK/harvestIcon", Screen());
    }

    List<string> Screen()
    {
        int from = told.Count;
        Type("screen");
        return told.Skip(from).ToList();
    }
}
