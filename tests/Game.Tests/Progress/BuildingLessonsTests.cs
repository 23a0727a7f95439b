using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The item buildings' lessons, stages of the city's tutorial, played by touches from the new player's city; each shows
// once: the next start shows it no more.
public class BuildingLessonsTests
{
    static List<string> Type(params string[] _lines)
    {
        return NewPlayer.Type(_lines);
    }

    static bool Says(List<string> _told, string _text)
    {
        return _told.Any(line => line.EndsWith("TutorialPanel/Text: \"" + _text + "\""));
    }

    /// <summary>The next start of the program on the same save, booted to the city (or to _scene) with its first second run.</summary>
    static List<string> NextStart(string _scene = "Splash")
    {
        Engine.NextStart();
        Program.Boot(_ => { }, _scene);
        return Type("wait 3", "screen");
    }

    // The forge built: its lesson leads to the forge's window, the lesson's gladius as the main item (the armory holds
    // none), the four weapons it lends into it, and the forging; a touch on another building meanwhile selects nothing.
    // Opened again, its emptied slots show nothing, and the gladius has no weapon left to melt into it.
    [Fact]
    public void TheForgeBuiltLeadsItsFirstForgingWithTheLessonsWeaponsOnce()
    {
        List<string> logged = new List<string>();
        NewPlayer.InTheCity(logged);
        List<string> told = new List<string>();
        Type("tap divisionChangeWindow/closeButton");
        ItemCity.Build(told, "Forge");
        told.AddRange(Type("screen"));
        Assert.True(Says(told, "Your forge is ready. Make a weapon stronger."));
        told = Type("tap nextButton", "tap GladiatorResidence", "screen");
        Assert.DoesNotContain(told, line => line.EndsWith("buildingName: \"Gladiator Residence\""));

        told = Type(ItemCity.ForgeLesson.Skip(1).Take(5).ToArray().Concat(new[] { "screen" }).ToArray());
        Assert.True(Says(told, "Choose the weapons to melt into it."));
        told = Type(ItemCity.ForgeLesson.Skip(6).Take(7).ToArray().Concat(new[] { "screen" }).ToArray());
        Assert.True(Says(told, "Forge them into your weapon."));
        Type(ItemCity.ForgeLesson.Skip(13).ToArray());
        Assert.True(Tutorial.Instance.isTutorialDone<ForgeTutorial>());
        EquipableItemData gladius = GameFSM.gameData.armory.GetAllItems().Single();
        Assert.Equal("EquipableItems/ONEHAND/Gladius", gladius.objPath);
        Assert.Equal(1, gladius.level);
        told = Type("tap Forge", "tap specialButton", "tap mainItemButton", "tap btn#1", "tap forgedItem1Button", "tap nextButton", "screen");
        Assert.DoesNotContain(logged, line => line.Contains("Exception"));
        Assert.DoesNotContain(told, line => line.StartsWith("  text  CityHud/Hud/WINDOWS/forgeWindow/forgedItem"));
        Assert.Contains("  text  CityHud/Hud/WINDOWS/forgeWindow/selecSecondaryMessage: \"Choose the items to forge into it\"", told);
        Assert.DoesNotContain("  touch CityHud/Hud/WINDOWS/forgeWindow/forgeButton/forgeButton", told);

        // (The next start's lesson is the gear's, for the gladius in the armory.)
        Assert.False(Says(NextStart(), "Your forge is ready. Make a weapon stronger."));
    }

    // The storehouse built: its lesson gives an XP booster and leads to it, used; a touch on another building meanwhile
    // selects nothing.
    [Fact]
    public void TheStorehouseBuiltGivesABoosterItsLessonLeadsToUseOnce()
    {
        NewPlayer.InTheCity();
        List<string> told = new List<string>();
        Type("tap divisionChangeWindow/closeButton");
        ItemCity.Build(told, "Storehouse");
        told.AddRange(Type("tap levelUpWindow/closeButton", "screen"));
        Assert.True(Says(told, "Your storehouse keeps potions and boosters."));
        told = Type("tap nextButton", "tap Headquarters", "screen");
        Assert.DoesNotContain(told, line => line.EndsWith("buildingName: \"Headquarters\""));
        told = Type("tap Storehouse", "tap specialButton", "screen");
        Assert.True(Says(told, "Here is a booster. Use it."));
        Type("tap nextButton", "tap useButton", "wait 2");
        Assert.True(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
        Assert.True(Tutorial.Instance.isTutorialDone<StoreHouseTutorial>());

        Assert.DoesNotContain(NextStart(), line => line.Contains("TutorialPanel/"));
    }

    // Four weapons in the armory's slots with no armory built (the like's gift and the rock's hard coins buy two of the
    // merchant's chests) and the headquarters at level 2: the next start, after the gear lesson, leads the armory's build
    // from the build button through its tab (the one the build window opened on) to its entry and its placing, once.
    [Fact]
    public void FourWeaponsWithNoArmoryAtHeadquartersLevelTwoBringTheArmorysLessonOnce()
    {
        NewPlayer.InTheCity();
        Type(RewardsJobsTests.WonMission);
        Type("tap facebookLikeRebornButton", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap claimBtn", "wait 3",
            "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60");
        ItemCity.Build(new List<string>(), "Merchant");
        for (int chest = 0; chest < 2; chest++)
        {
            Type("tap Merchant", "tap specialButton", "tap chestButton", "tap buyButton", "wait 2");
            for (int i = 0; i < 5; i++)
                Type("tap areaToClickAndOpenChest", "wait 3");
            Type("tap claimBtn", "wait 3", "tap merchantWindow/closeButton");
        }
        List<string> told = Type("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine",
            "tap upgradeButton", "tap MultiResourceButton/buyButton", "wait 120", "tap GoldMine",
            "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#1", "tap okButton", "wait 30", "tap Alchemist",
            // (The wood it lacks is bought with a hard coin, then the upgrade paid.)
            "tap Headquarters", "tap upgradeButton", "tap MultiResourceButton/buyButton", "tap buyHardWindow/hardButton/buyHardButton",
            "tap upgradeButton", "tap MultiResourceButton/buyButton", "wait 600", "tap Headquarters", "screen");
        // (The heroes' residence's lesson that level brings is played: the level is saved when it ends.)
        Assert.True(Says(told, "Your city can house heroes now. Build the heroes' residence."));
        Type("tap nextButton", "tap buildButton", "tap GLADIATORS", "tap constructionWindow/closeButton");
        Assert.Equal(4, GameFSM.gameData.armory.GetAllItems().Count);
        Assert.Equal(2, GameFSM.gameData.GetHqLevel());

        told = NextStart();
        told.AddRange(Type("tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen"));
        string weapon = told.Last(line => line.Contains("itemsOverlay/") && line.EndsWith("/btn")).Split('/').Reverse().ElementAt(1);
        told = Type("tap " + weapon + "/btn", "tap nextButton", "wait 1", "screen");
        Assert.True(Says(told, "Your weapons need a place. Build an armory."));
        told = Type("tap nextButton", "tap buildButton", "tap GLADIATORS", "screen");
        Assert.DoesNotContain(told, line => line.EndsWith("/ConstructionInfo/buildName: \"Infirmary\""));
        told = Type("tap NONE", "screen");
        int entry = told.Where(line => line.Contains("/ConstructionInfo/buildName:")).ToList().FindIndex(line => line.EndsWith("\"Armory\"")) + 1;
        Type("tap ConstructionInfo/buildButton#" + entry, "tap okButton");
        Assert.True(Tutorial.Instance.isTutorialDone<ArmoryTutorial>());

        Assert.False(Says(NextStart(), "Your weapons need a place. Build an armory."));
    }

    // The merchant built, a start with challenge tokens (the developer menu's row: play gives none) unlocks him: his
    // lesson tops the tokens up to a chest's price and leads to it, bought, opened and claimed; a touch on another
    // building meanwhile selects nothing.
    [Fact]
    public void TheMerchantBuiltIsUnlockedByTokensAndHisLessonLeadsToATokenChestOnce()
    {
        NewPlayer.InTheCity();
        Type("tap divisionChangeWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60");
        ItemCity.Build(new List<string>(), "Merchant");
        NextStart("DeveloperScene");
        List<string> told = Type("type \"resource TOKEN_CHALLENGE_WOOD/valueToAddInput\" 1", "tap \"resource TOKEN_CHALLENGE_WOOD/add\"", "tap toCity", "wait 5", "screen");
        DeveloperMenu.DeveloperMenuEnabled = false;
        Assert.True(Says(told, "The merchant opens his stall for your tokens. Trade them for a chest."));
        told = Type("tap nextButton", "tap GladiatorResidence", "screen");
        Assert.DoesNotContain(told, line => line.EndsWith("buildingName: \"Gladiator Residence\""));
        told = Type("tap Merchant", "tap specialButton", "wait 1", "screen");
        Assert.Contains(told, line => line.EndsWith("challengeChests/chest/challengeChestButton"));
        Assert.DoesNotContain(told, line => line.EndsWith("hardCoinChests/chest/chestButton"));
        Type("tap challengeChestButton", "tap buyButton", "wait 2");
        for (int i = 0; i < 3; i++)
            Type("tap areaToClickAndOpenChest", "wait 3");
        Type("tap claimBtn", "wait 3");
        Assert.True(Tutorial.Instance.isTutorialDone<MerchantTutorial>());
        Assert.Equal(0, GFFResourcesManager.Instance.GetResource(ResourceTypes.TOKEN_CHALLENGE_WOOD));
        Assert.Single(GameFSM.gameData.armory.GetAllItems());

        Assert.False(Says(NextStart(), "The merchant opens his stall for your tokens. Trade them for a chest."));
    }

    // The merchant's chest claimed with no storehouse: the next start, once the gear lesson has given the chest's weapon
    // to the gladiator, advises a storehouse for the potions and boosters, once.
    [Fact]
    public void ConsumablesCollectedWithNoStorehouseBringTheAdviceOnTheNextStartOnce()
    {
        NewPlayer.InTheCity();
        Type("tap divisionChangeWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60");
        ItemCity.Build(new List<string>(), "Merchant");
        Type("tap specialButton", "tap chestButton", "tap buyButton", "wait 2");
        for (int i = 0; i < 5; i++)
            Type("tap areaToClickAndOpenChest", "wait 3");
        Type("tap claimBtn", "wait 3");
        Assert.NotEmpty(GameFSM.gameData.inventoryConsumable.GetAllItems());

        List<string> told = NextStart();
        Assert.False(Says(told, "You collected potions and boosters. Build a storehouse to keep them."));
        told = Type("tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen");
        string weapon = told.First(line => line.Contains("itemsOverlay/") && line.EndsWith("/btn")).Split('/').Reverse().ElementAt(1);
        told = Type("tap " + weapon + "/btn", "tap nextButton", "wait 1", "screen");
        Assert.True(Says(told, "You collected potions and boosters. Build a storehouse to keep them."));
        Type("tap nextButton");
        Assert.True(Tutorial.Instance.isTutorialDone<ConsumibleCollectedAdviceTutorial>());

        Assert.DoesNotContain(NextStart(), line => line.Contains("TutorialPanel/"));
    }

    // Orbs held (the developer menu's row: play gives none) and no sculptor: the city advises building one, once; a
    // city with every kind of orb at none gives no advice.
    [Fact]
    public void OrbsHeldWithNoSculptorBringTheAdviceOnce()
    {
        NewPlayer.InTheCity();
        Assert.True(GameFSM.gameData.orbs.Count > 0);
        Assert.DoesNotContain(Type("tap divisionChangeWindow/closeButton", "screen"), line => line.Contains("TutorialPanel/"));
        NextStart("DeveloperScene");
        List<string> told = Type("type \"orb BLUE SMALL/valueToAddInput\" 2", "tap \"orb BLUE SMALL/add\"", "tap toCity", "wait 5", "screen");
        DeveloperMenu.DeveloperMenuEnabled = false;
        Assert.True(Says(told, "You collected orbs. Build a sculptor to make statues with them."));
        Type("tap nextButton");
        Assert.True(Tutorial.Instance.isTutorialDone<OrbsAdviceTutorial>());

        Assert.DoesNotContain(NextStart(), line => line.Contains("TutorialPanel/"));
    }
}
