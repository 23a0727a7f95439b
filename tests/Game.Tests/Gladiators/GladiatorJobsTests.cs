using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The gladiators' jobs as the player plays them: typed touches from the city a new player reaches (NewPlayer), the
// first gladiator, Spartacus, hired in its statue lesson.
public class GladiatorJobsTests
{
    /// <summary>What the text at the end of the path _end says, as `screen` told it in _lines, quoted.</summary>
    static string Says(IEnumerable<string> _lines, string _end)
    {
        return _lines.Last(line => line.StartsWith("  text  ") && line.Contains("/" + _end + ": ")).Split(new[] { ": " }, 2, System.StringSplitOptions.None)[1];
    }

    /// <summary>Whether `screen` told in _lines that the object at the end of the path _end takes a touch.</summary>
    static bool Touchable(IEnumerable<string> _lines, string _end)
    {
        return _lines.Any(line => line.StartsWith("  touch ") && (line.EndsWith("/" + _end) || line.EndsWith(" " + _end)));
    }

    /// <summary>The first combat won promoted the player: the window telling it greets the start; the player closes it.</summary>
    const string Promoted = "tap divisionChangeWindow/closeButton";

    /// <summary>
    /// The map's second mission fought: the gladiator comes back wounded (the shared start's wounds heal with the
    /// device's clock while other tests run); a lost fight leaves the player on the map, whose city button goes back, and
    /// the city's lesson then tells the lone gladiator's player to hire more (its dialog closed; after a won fight no
    /// dialog shows and the touch finds nothing).
    /// </summary>
    static readonly string[] Wounded =
    {
        // (The map's challenge lesson first.)
        "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton", "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button",
        "tap Cell(0,-2)", "tap toCombatButton", "wait 60", "tap skipBtn", "wait 5", "tap cityBtn", "wait 5", "tap nextButton",
    };

    /// <summary>
    /// The training building's build completed by a touch: the gladiator, whose XP potion filled his experience, can
    /// level up, so the level up's lesson leads him from the residence to his window's level up button.
    /// </summary>
    static readonly string[] LevelUpLesson =
    {
        "wait 130", "tap SwordShieldTraining", "tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap promoteBtn",
    };

    /// <summary>The rock's hard coins buy the merchant's chest: two weapons, a healing potion, XP boosters.</summary>
    static readonly string[] MerchantsChest =
    {
        "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60",
    };

    /// <summary>The map's second mission won: back in the city, the like window's like gives a gift of 50 hard coins, claimed.</summary>
    static readonly string[] LikesGift = RewardsJobsTests.WonMission.Concat(new[]
    {
        "tap facebookLikeRebornButton", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap claimBtn", "wait 3",
    }).ToArray();

    static readonly string[] ChestBought =
    {
        "wait 70", "tap Merchant", "tap Merchant", "tap specialButton", "tap chestButton", "tap buyButton", "wait 2",
        "tap areaToClickAndOpenChest", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap areaToClickAndOpenChest", "wait 3",
        "tap areaToClickAndOpenChest", "wait 3", "tap areaToClickAndOpenChest", "wait 3", "tap claimBtn", "wait 3",
    };

    /// <summary>The building named _name in the build window's tab _tab (as it lists them), bought; its build goes on.</summary>
    static void Build(string _name, string _tab = "GLADIATORS")
    {
        List<string> entries = NewPlayer.Type("tap buildButton", "tap " + _tab, "screen").Where(line => line.Contains("/ConstructionInfo/buildName:")).ToList();
        NewPlayer.Type("tap ConstructionInfo/buildButton#" + (entries.FindIndex(line => line.EndsWith("\"" + _name + "\"")) + 1), "tap okButton");
    }

    /// <summary>
    /// The player's typed commands, with the device's clock held still while the game answers each one: only the waits
    /// move it, so a short task that the commands race (a heal of some 24 s) ends where the steps say on a slow machine too.
    /// </summary>
    static List<string> TypeOnAHeldClock(params string[] _lines)
    {
        List<string> told = new List<string>();
        foreach (string line in _lines)
        {
            System.Diagnostics.Stopwatch answering = System.Diagnostics.Stopwatch.StartNew();
            told.AddRange(NewPlayer.Type(line));
            UnbiasedTime.Waited -= answering.Elapsed;
        }
        return told;
    }

    static FighterData Spartacus => GameFSM.gameData.fighters.Single(fighter => fighter.name == "Spartacus");

    static int Resource(ResourceTypes _type) => GFFResourcesManager.Instance.GetResource(_type);

    [Fact]
    public void TheHiredGladiatorIsInTheResidenceAndNoStatueIsBoughtWithoutHardCoins()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "screen");
        Assert.Equal("\"Spartacus\"", Says(told, "userFightersWindow/scroll/content/Spartacus/availableGrp/gladiatorNameTxt"));
        Assert.Equal("\"Resting\"", Says(told, "Spartacus/availableGrp/statusTxt"));
        Assert.Equal(FighterTypes.SWORD_SHIELD, Spartacus.type);
        // The residence's hire button: the statue window has none to open, and its price (50 hard coins) is more than the
        // player has: the shop of hard coins opens.
        told = NewPlayer.Type("tap userFightersWindow/closeButton", "tap hireGladiatorButton", "screen");
        Assert.Equal("\"0\"", Says(told, "gladiatorHiringWindow/availableStatues"));
        Assert.False(Touchable(told, "gladiatorHiringWindow/openButton"));
        // A class's card previews it: the dual weapons' class comes with the headquarters' next level.
        told = NewPlayer.Type("tap DW_MALE/buttonInfoGladiator", "screen");
        Assert.Equal("\"Unlocks at headquarters level 2\"", Says(told, "previewGladiatorWindow/unlockText"));
        told = NewPlayer.Type("tap previewGladiatorWindow/closeButton", "wait 1", "tap gladiatorHiringWindow/hardButton/buyHardButton", "screen");
        Assert.True(Touchable(told, "GladiatorShopWindow/shopGrp/hardCoinPack0/buyButton"));
        Assert.Equal("\"Pouch of gems\"", Says(told, "shopGrp/hardCoinPack0/nameText"));
        Assert.Single(GameFSM.gameData.fighters);
    }

    [Fact]
    public void TheResourceStatusEventCountsNoGladiatorBusyWhileTheOnlyOneRests()
    {
        NewPlayer.InTheCity();
        EventTracker.Instance.ResourceStatus();
        var sent = (Dictionary<string, object>)DeltaDNA.DDNA.Instance.RecordedEvents.Last()["eventParams"];
        Assert.Equal(0, sent["numGladiatorBusy"]);
    }

    [Fact]
    public void TheGladiatorsWindowShowsHisStatsRenamesHimAndKeepsTheOnlyGladiatorFromDismissal()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "screen");
        Assert.Equal("\"100\"", Says(told, "FighterWindow/fighterView/attackTxt"));
        Assert.Equal("\"500\"", Says(told, "FighterWindow/fighterView/healthTxt"));
        told = NewPlayer.Type("tap inputName", "type inputText Crixus", "tap writeNameWindow/okButton", "screen");
        Assert.Equal("\"Crixus\"", Says(told, "FighterWindow/fighterView/nameTxt"));
        Assert.Equal(new[] { "Crixus" }, GameFSM.gameData.fighters.Select(fighter => fighter.name));
        // The only gladiator: the dismissal takes no touch.
        Assert.False(Touchable(told, "fighterView/sellBtn"));
        NewPlayer.Type("tap sellBtn");
        Assert.Single(GameFSM.gameData.fighters);
    }

    [Fact]
    public void ASecondGladiatorHiredWithTheLikesGiftIsDismissedOnceConfirmedAndIsGoneFromTheSave()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(LikesGift);
        // The 50 hard coins buy a statue, opened: the second gladiator, hired and named.
        NewPlayer.Type("tap GladiatorResidence", "tap hireGladiatorButton", "tap gladiatorHiringWindow/hardButton/buyHardButton", "wait 3",
            "tap gladiatorHiringWindow/closeButton", "tap GladiatorResidence", "tap hireGladiatorButton", "tap openButton", "wait 10",
            "tap hireFighterButton", "wait 3", "type inputText Crixus", "tap writeNameWindow/okButton", "wait 3", "tap exitButton", "wait 5");
        Assert.Equal(new[] { "Spartacus", "Crixus" }, GameFSM.gameData.fighters.Select(fighter => fighter.name));
        List<string> told = NewPlayer.Type("tap GladiatorResidence", "tap specialButton", "tap Crixus/btn", "tap sellBtn", "wait 1", "screen");
        // His price follows the rarity his statue drew.
        FighterData crixus = GameFSM.gameData.fighters.First(fighter => fighter.name == "Crixus");
        Assert.Equal("\"+" + FighterManager.Instance.GetFighterPrice(crixus)[0].quantity + "\"", Says(told, "buyWindow/resourcesButton/costLabel"));
        // Confirmed: the residence's list, opened again, holds Spartacus alone.
        told = NewPlayer.Type("tap buyWindow/resourcesButton", "wait 1", "tap userFightersWindow/closeButton", "tap GladiatorResidence", "tap specialButton", "screen");
        Assert.Equal(new[] { "  text  CityHud/Hud/WINDOWS/userFightersWindow/scroll/content/Spartacus/availableGrp/gladiatorNameTxt: \"Spartacus\"" },
            told.Where(line => line.Contains("gladiatorNameTxt")));
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(new[] { "Spartacus" }, GameFSM.gameData.fighters.Select(fighter => fighter.name));
    }

    [Fact]
    public void TheGladiatorEquipsAWeaponOfTheArmoryHisDamageRisingAndUnequipsIt()
    {
        NewPlayer.InTheCity();
        // No item in the armory: the weapon's slot has none to offer.
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen");
        Assert.Equal("\"You have no item this gladiator can use here.\"", Says(told, "Hud/ErrorMessage"));
        NewPlayer.Type("tap FighterWindow/closeButton", "tap userFightersWindow/closeButton");
        NewPlayer.Type(MerchantsChest);
        Build("Merchant", "NONE");
        NewPlayer.Type(ChestBought);
        told = NewPlayer.Type("tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen");
        // The chest's first weapon (its draw is the chest's), as the overlay lists it.
        string weapon = told.First(line => line.Contains("/itemsOverlay/") && line.Contains("/scrollRect/") && line.Contains("/btn")).Split('/').Reverse().Skip(1).First();
        int value = int.Parse(Says(told, weapon + "/value").Split('"')[1]);
        told = NewPlayer.Type("tap " + weapon + "/btn#1", "wait 1", "screen");
        Assert.Equal("\"" + (160 + value) + "\"", Says(told, "fighterView/damageTxt"));
        Assert.Equal("EquipableItems/ONEHAND/" + weapon, Spartacus.GetItem(SlotType.RightWeapon).objPath);
        int inArmory = GameFSM.gameData.armory.GetAllItems().Count;
        told = NewPlayer.Type("tap " + weapon + "/btn#1", "wait 1", "screen");
        Assert.Equal("\"160\"", Says(told, "fighterView/damageTxt"));
        Assert.Null(Spartacus.GetItem(SlotType.RightWeapon));
        Assert.Equal(inArmory + 1, GameFSM.gameData.armory.GetAllItems().Count);
    }

    [Fact]
    public void AWoundedGladiatorHealsInTheInfirmaryAndIsHealedAtOnceForAHardCoin()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(Promoted);
        NewPlayer.Type(Wounded);
        Build("Infirmary");
        // The infirmary's lesson (HealGladiatorTutorial) leads the first heal: its dialog, and the window it closes as it ends.
        List<string> told = NewPlayer.Type("wait 130",
            "tap Infirmary", "tap nextButton", "tap Infirmary", "tap specialButton", "screen");
        int gold = Resource(ResourceTypes.GOLD);
        Assert.NotEqual("\"100%\"", Says(told, "Heal Spartacus/needHealingGrp/lifePercentTxt"));
        int cost = int.Parse(Says(told, "Heal Spartacus/goldToHealTxt").Trim('"'));
        told = TypeOnAHeldClock("tap Heal Spartacus/actionButton", "tap specialButton", "screen");
        Assert.Equal(gold - cost, Resource(ResourceTypes.GOLD));
        Assert.True(Touchable(told, "Heal Spartacus/healingGrp/healingBar"));
        // The quick complete costs a hard coin, which the player has not: the shop of hard coins opens.
        told = TypeOnAHeldClock("wait 1", "tap healingGrp/hardButton/buyHardButton", "screen");
        Assert.True(Touchable(told, "GladiatorShopWindow/shopGrp/hardCoinPack0/buyButton"));
        // The rock cleared gives 20: the quick complete heals him at once.
        told = TypeOnAHeldClock("tap closeBtn", "tap infirmaryWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton",
            "tap Infirmary", "tap specialButton", "wait 1", "tap healingGrp/hardButton/buyHardButton", "screen");
        Assert.Equal(19, Resource(ResourceTypes.HARD_COIN));
        Assert.Equal("\"100%\"", Says(told, "Heal Spartacus/needHealingGrp/lifePercentTxt"));
        Assert.Equal(1f, Spartacus.normalizedHealth);
    }

    [Fact]
    public void TheConsumablesLessonsPotionRaisedTheGladiatorsExperienceAndNoneIsLeft()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "screen");
        Assert.Equal("\"100/100\"", Says(told, "FighterWindow/fighterView/sliderExperienceTxt"));
        told = NewPlayer.Type("tap consumablesBtn", "screen");
        Assert.False(Touchable(told, "XPPotion/btn"));
        Assert.Equal("\"You have no consumables.\"", Says(told, "Hud/ErrorMessage"));
    }

    [Fact]
    public void AGladiatorLevelsUpAtATrainingBuildingAndPicksHisNewSkill()
    {
        NewPlayer.InTheCity();
        // No training building: the level up is not offered.
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap promoteBtn", "screen");
        Assert.Equal("\"Gladiator\"", Says(told, "FighterWindow/titleTxt"));
        NewPlayer.Type("tap FighterWindow/closeButton");
        Build("Sword and Shield Training");
        told = NewPlayer.Type(LevelUpLesson.Concat(new[] { "screen" }).ToArray());
        Assert.Equal("\"Level 2\"", Says(told, "promoteView/nextLevelTxt"));
        int gold = Resource(ResourceTypes.GOLD);
        told = NewPlayer.Type("tap multiResourcesButtonInstance/buyButton", "wait 70", "screen");
        Assert.Equal(gold - 50, Resource(ResourceTypes.GOLD));
        Assert.Equal("\"Lunge\"", Says(told.Where(line => line.Contains("skillName")).Take(1), "originalSkillInfo/skillName"));
        NewPlayer.Type("wait 5", "tap selectButton#1", "wait 3", "tap nextButton");
        Assert.Equal(2, Spartacus.GetMetaLevel(true));
        Assert.Equal(new[] { "Lunge" }, Spartacus.activeSkills.Keys);
    }

    [Fact]
    public void TrainingInTheTrainingBuildingGivesAPointOfTraining()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(Promoted);
        Build("Sword and Shield Training");
        // The level up's lesson first, played to its end, which closes the windows; the gladiator's window, opened again
        // from the residence's list, opens the training building's window from its train button.
        NewPlayer.Type(LevelUpLesson);
        NewPlayer.Type("tap multiResourcesButtonInstance/buyButton", "wait 75", "tap selectButton#1", "wait 3", "tap nextButton", "tap GladiatorResidence", "tap specialButton");
        List<string> told = NewPlayer.Type("tap Spartacus/btn", "tap trainBtn", "screen");
        // At his level 2 a point of training costs 40 gold and takes a minute and a half.
        Assert.Equal("\"40\"", Says(told, "Train Spartacus/goldToTrainTxtGroup/goldToTrainTxt"));
        int gold = Resource(ResourceTypes.GOLD);
        told = NewPlayer.Type("tap Train Spartacus/actionButton", "screen");
        Assert.Equal(gold - 40, Resource(ResourceTypes.GOLD));
        Assert.True(Touchable(told, "Train Spartacus/trainingGrp/TrainingBar"));
        told = NewPlayer.Type("wait 100", "screen");
        Assert.Equal(1, Spartacus.training);
        Assert.Equal("\"60\"", Says(told, "Train Spartacus/goldToTrainTxtGroup/goldToTrainTxt"));
    }

    [Fact]
    public void TheHeroesResidenceUnlocksAHeroWhoseTokensTheRocksHardCoinsBuy()
    {
        NewPlayer.InTheCity();
        // The rock cleared gives 20 hard coins.
        List<string> told = NewPlayer.Type(Promoted, "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60");
        Build("Heroes Residence");
        // Built, it shows the heroes' instructions first.
        told = NewPlayer.Type("wait 130", "tap HeroResidence", "screen");
        Assert.True(Touchable(told, "heroesTutorialWindow/closeButton"));
        told = NewPlayer.Type("tap heroesTutorialWindow/closeButton", "tap HeroResidence", "tap HeroResidence", "tap specialButton", "screen");
        Assert.True(Tutorial.Instance.isTutorialDone<HeroesTutorialShowInstructions>());
        Assert.Equal("\"Leonidas\"", Says(told, "heroesResidenceWindow/template/heroNameLock"));
        Assert.Equal("\"0/100\"", Says(told, "heroesResidenceWindow/template/heroResourceTex"));
        // Without the tokens, the hero is offered for hard coins: 20, which buy him.
        told = NewPlayer.Type("tap getItButton/buyButton", "wait 1", "screen");
        Assert.Equal("\"20\"", Says(told, "buyHardWindow/hardButton/hardCostLabel"));
        Assert.Equal("\"100\"", Says(told, "buyHardWindow/referenceIconQuantityPair/quantityLabel"));
        Assert.DoesNotContain(GameFSM.gameData.fighters, fighter => fighter.type == FighterTypes.HERO);
        told = NewPlayer.Type("tap buyHardWindow/hardButton/buyHardButton", "wait 3", "screen");
        Assert.Equal("\"Leonidas\"", Says(told, "gladiatorPresentationWindow/fighterNameLabel"));
        Assert.Equal(0, Resource(ResourceTypes.HARD_COIN));
        Assert.Contains(GameFSM.gameData.fighters, fighter => fighter.type == FighterTypes.HERO && fighter.name == "LEONIDAS");
    }

    [Fact]
    public void TheHeroesInstructionsStillShowWhenAnotherBuildingWasBuiltFirst()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(Promoted, "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine");
        Build("Heroes Residence");
        List<string> told = NewPlayer.Type("wait 130", "tap HeroResidence", "screen");
        Assert.True(Touchable(told, "heroesTutorialWindow/closeButton"));
    }

    [Fact]
    public void TheTailorsSkinToneIsBoughtAppliedToTheGladiatorAndKeptOnTheNextStart()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type(Promoted);
        NewPlayer.Type(MerchantsChest);
        Build("Tailor");
        // The skin tone chosen is not owned: the apply asks for it.
        List<string> told = NewPlayer.Type("wait 70", "tap Tailor", "tap Tailor", "tap specialButton",
            "tap Spartacus/actionButton", "wait 2", "tap Skin", "tap m_skinColors/tint", "tap m_applyButton", "screen");
        Assert.Equal("\"You don't have the tints for this. Buy them in the shop.\"", Says(told, "Hud/ErrorMessage"));
        Assert.Empty(GameFSM.gameData.inventoryOfTints);
        // The offer's skin tone costs a hard coin; bought, the apply uses it up.
        int hardCoins = Resource(ResourceTypes.HARD_COIN);
        NewPlayer.Type("tap offer/buyButton#2", "tap m_applyButton", "tap closeButton");
        Assert.Equal(hardCoins - 1, Resource(ResourceTypes.HARD_COIN));
        Assert.Equal(0, GameFSM.gameData.inventoryOfTints.Single(tint => tint.key == "TAN").uses);
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(0.08f, Spartacus.savableSkinConfig.skinHSLConfig.skinHue);
    }

    [Fact]
    public void TheGladiatorsShareWritesAScreenshotOfHisPresentationAndNoArIsOffered()
    {
        NewPlayer.InTheCity();
        string screenshot = Path.Combine(Application.persistentDataPath, "screenshot.png");
        List<string> told = NewPlayer.Type(Promoted, "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "screen", "tap shareFighterButton", "wait 5", "screen");
        // This device has no AR (ARController.IsSupported): the gladiator's window offers none.
        Assert.False(Touchable(told, "fighterView/arButton"));
        Assert.Equal("\"Spartacus\"", Says(told, "gladiatorPresentationWindow/fighterNameLabel"));
        Assert.False(File.Exists(screenshot));
        NewPlayer.Type("tap shareButton", "wait 5");
        Assert.True(File.Exists(screenshot));
    }
}
