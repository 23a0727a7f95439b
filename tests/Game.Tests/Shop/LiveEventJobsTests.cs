using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The live event's and the offers' jobs, from the new player's city, on the servers' answer files of the README's
// examples (stubs/GameSparks/Answers/live-event, offers, offers-new-store): a copy of the folder is named by GAME_ANSWERS_FOLDER for the start.
public class LiveEventJobsTests
{
    /// <summary>The new player's city started with the answer files of _example (a copy, the dates _edit makes of them).</summary>
    internal static void InTheCityAnswering(string _example, Func<string, string> _edit = null)
    {
        // The new player's save is made first, with the stand-ins answering as they do with no files.
        NewPlayer.InTheCity();
        NewPlayer.Answers(_example, Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()), _edit);
        try { NewPlayer.InTheCity(); }
        finally { Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null); }
    }

    [Fact]
    public void TheLiveEventTheAnalyticsDecisionNamesOpensItsInfoWindowInTheCityAndItsMissionOnTheMapUntilItsEndDate()
    {
        InTheCityAnswering("live-event");
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "screen");

        Assert.Contains(told, line => line.EndsWith("singlePlayerEventInfoWindow/title: \"Gladiator Festival\""));
        Assert.True(LiveEventManager.Instance.isInLive);
        // Its next button goes to the map, where the event's mission stands (its fixed matches configured: two stages).
        told = NewPlayer.Type("tap singlePlayerEventInfoWindow/nextButton", "wait 5", "screen");
        Assert.Contains(told, line => line.EndsWith("touch MapManager/Path 0/Events/Points/EventPoint/Gladiator Festival"));
        Assert.Equal(2, LiveEventManager.Instance.currentEvent.GetChainedMatch().configuredBaseMatches.Length);
        // The mission opens the event's window with its lives and its chain's stages; a stage opens its info: its reward.
        told = NewPlayer.Type("tap EventPoint/Gladiator Festival", "wait 2", "screen");
        Assert.Contains(told, line => line.EndsWith("singlePlayerEventWithLivesWindow/m_titleModule/m_title: \"Gladiator Festival\""));
        told = NewPlayer.Type("tap stageButton#1", "wait 2", "screen");
        Assert.Contains(told, line => line.EndsWith("fixedRewardPlaceHolder/rewardsModule/defaultRewardPair/quantityLabel: \"5\""));
        // The stage's window only shows the stage (its back button; no combat button): the event's window fights.
        Assert.DoesNotContain(told, line => line.Contains("stageInfoWindow/combatButton"));

        // Past its end date (the engagement's name), the event is over: no window.
        InTheCityAnswering("live-event", json => json.Replace("LiveEvents#2027-12-31", "LiveEvents#2020-01-31"));
        told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "screen");

        Assert.DoesNotContain(told, line => line.Contains("singlePlayerEventInfoWindow"));
        Assert.True(LiveEventManager.Instance.isFinished);
    }

    [Fact]
    public void AnEventFightWonOpensItsChestsWhoseVideoIsWatchedToItsEndForMoreKeys()
    {
        InTheCityAnswering("live-event");
        NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton", "wait 5",
            "tap EventPoint/Gladiator Festival", "wait 2");
        int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD);
        List<string> logged = new List<string>();
        Application.logMessageReceived += (message, trace, type) => logged.Add(message);

        // The event's first fight costs 50 gold; won, it gives its stage's 5 hard coins and its chests.
        List<string> told = NewPlayer.Type("tap m_combatButton/buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
            "tap toCombatButton", "wait 60", "screen");
        Assert.Equal(gold - 50, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Contains(told, line => line.EndsWith("EndGameWindow/fixedRewardsParent/Hard Reward/quantityLabel: \"5\""));
        told = NewPlayer.Type("tap skipBtn", "wait 5", "screen");
        Assert.Contains(told, line => line.EndsWith("touch NewCombatHud/MultiChestsRewardsWindow/watchVideo"));
        MultiChestsController chests = MatchsFactory.Instance.multiChestController;
        int keys = chests.AvailableKeys;

        // A chest touched opens with a key.
        NewPlayer.Type("tap chest2/Chest", "wait 5");
        Assert.Equal(keys - 1, chests.AvailableKeys);
        keys = chests.AvailableKeys;
        NewPlayer.Type("tap watchVideo", "wait 2");

        Assert.Contains("Advertisement stand-in: the ad was watched to its end", logged);
        Assert.True(chests.videoWatched);
        Assert.Equal(keys + 3, chests.AvailableKeys);
    }

    [Fact]
    public void TheEventsChainIsFoughtStageByStageTheNextButtonOfAStagesChestsGoingOnToTheNext()
    {
        InTheCityAnswering("live-event");
        NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton", "wait 5",
            "tap EventPoint/Gladiator Festival", "wait 2", "tap m_combatButton/buyButton", "wait 5", "tap referenceFighterInfo/button",
            "tap Cell(0,-2)", "tap toCombatButton", "wait 60", "tap skipBtn", "wait 5");
        Assert.Equal(0, CombatManager.Instance.MatchSnapshot.stageIndex);

        // The won stage's three keys open three chests; its next button then goes on to the chain's second (last) stage.
        List<string> told = NewPlayer.Type("tap chest1/Chest", "wait 5", "tap chest2/Chest", "wait 5", "tap chest3/Chest", "wait 5", "screen");
        Assert.Contains(told, line => line.EndsWith("MultiChestsRewardsWindow/nextButtonText: \"Next\""));
        NewPlayer.Type("tap MultiChestsRewardsWindow/nextButton", "wait 10");
        Assert.Equal(1, CombatManager.Instance.MatchSnapshot.stageIndex);
    }

    [Fact]
    public void AFightLostSpendsALifeAndWithNoLifeLeftOnlyTheContinueForHardCoinsIsOffered()
    {
        // One life, spent by the event's fight lost (given up once it has begun).
        InTheCityAnswering("live-event", json => json.Replace("\"m_lifeAttempts\": 3", "\"m_lifeAttempts\": 1"));
        NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton", "wait 5",
            "tap EventPoint/Gladiator Festival", "wait 2", "tap m_combatButton/buyButton", "wait 5", "tap referenceFighterInfo/button",
            "tap Cell(0,-2)", "tap toCombatButton");
        Func<int> lives = () => GameFSM.gameData.GetLiveEventData(LiveEventManager.Instance.currentEvent.GetEventDataID()).livesLeft;
        Assert.Equal(1, lives());
        NewPlayer.Type("wait 2", "tap surrenderButton", "wait 5", "tap skipBtn", "wait 5");
        Assert.Equal(0, lives());

        // On the map (the challenge's lesson met on the way), the event's window offers no fight, only the continue.
        List<string> told = NewPlayer.Type("tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton",
            "wait 2", "tap EventPoint/Gladiator Festival", "wait 2", "screen");
        Assert.DoesNotContain(told, line => line.Contains("m_combatButton/buyButton"));
        Assert.Contains(told, line => line.EndsWith("m_continueButton/costs/cost/quantityLabel: \"5\""));
        // The player has no hard coins: the continue is refused.
        told = NewPlayer.Type("tap m_continueButton/buyButton", "screen");
        Assert.Contains(told, line => line.EndsWith("ErrorMessage: \"Not enough of this: it cannot be bought with hard coins.\""));
    }

    [Fact]
    public void TheRemoteSettingsSpecialOfferShowsItsHudButtonWhoseWindowShowsTheServicesContent()
    {
        InTheCityAnswering("offers");
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap specialOfferButton/button", "wait 3", "screen");

        Assert.Contains(told, line => line.EndsWith("statueLayout/titleText: \"Special offer\""));
        Assert.Contains(told, line => line.EndsWith("statueLayout/highlightedStatue/highlightedStatueText: \"x1 Bronze statue\""));
        Assert.Contains(told, line => line.EndsWith("statueLayout/content/contentGemsValue: \"100\""));
        Assert.Contains(told, line => line.EndsWith("statueLayout/savingPercentageText: \"Save 50%\""));
        int hardCoins = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN);

        // Its buy asks the store for the offer's product, which stays unpaid: no hard coins, the offer not consumed.
        told = NewPlayer.Type("tap statueLayout/buyButton/buyButton", "screen");

        Assert.Contains(told, line => line.EndsWith("PurchaseInfoWindow/msg: \"The store could not complete the purchase.\""));
        Assert.Equal(hardCoins, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Empty(GameFSM.gameData.specialOffersCampaingsIdConsumed);
    }

    [Fact]
    public void WithTheNewStoreOnTheOfferOpensInTheOffersShopWhoseCustomizationTabListsItsPacksLeftUnpaid()
    {
        InTheCityAnswering("offers-new-store");
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap specialOfferButton/button", "wait 1", "screen");
        Assert.Contains(told, line => line.EndsWith("GladiatorOfferShopWindow/m_offersContent/statueLayout/savingPercentageText: \"Save 50%\""));

        told = NewPlayer.Type("tap CUSTOMIZATIONTap/m_button", "screen");
        Assert.Contains(told, line => line.EndsWith("m_customizeContent/m_offer3/m_numberOfWildcardsInContent: \"Contains x40 customization wildcards\""));
        int wildcards = GFFResourcesManager.Instance.GetResource(ResourceTypes.CUSTOMIZATION_WILDCARD);
        List<string> logged = new List<string>();
        Application.logMessageReceived += (message, trace, type) => logged.Add(message);

        NewPlayer.Type("tap m_offer1/m_shopButton/buyButton", "wait 1");

        Assert.Contains("Stand-in store: purchase of customization_pack_1 not made (unpaid)", logged);
        Assert.Equal(wildcards, GFFResourcesManager.Instance.GetResource(ResourceTypes.CUSTOMIZATION_WILDCARD));
        // The shop's button opens it on the gladiators' packs.
        told = NewPlayer.Type("tap m_closeButton", "tap addHardCoinsButton", "screen");
        Assert.Contains(told, line => line.EndsWith("m_getNewFighterContent/specialPack/m_containsText: \"Contains 1 statues + 1 weapons + 5 customization wildcards\""));
        // Its boosts' tab lists the packs of XP potions and items.
        told = NewPlayer.Type("tap BOOSTGLADIATORTap/m_button", "screen");
        Assert.Contains(told, line => line.EndsWith("m_boostFighterContent/offer3/m_containsText: \"Contains 20 XP potions + 5 items\""));
    }

    [Fact]
    public void AnEventStageWonWithAHeroTokenSpecialRewardGivesItsTokensOnTheClaimAndTheCityShowsTheTokensLessonOnce()
    {
        InTheCityAnswering("live-event-hero-token");
        // The event's window shows its stage's special reward; the stage is won, its chests opened with the three keys.
        List<string> told = NewPlayer.Type("wait 5", "tap divisionChangeWindow/closeButton", "wait 3", "tap singlePlayerEventInfoWindow/nextButton",
            "wait 5", "tap EventPoint/Gladiator Festival", "wait 2", "screen");
        Assert.Contains(told, line => line.EndsWith("template/m_rewards/contentScrollParent/resourceReward/numberOfItems: \"x10\""));
        NewPlayer.Type("tap m_combatButton/buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton",
            "wait 60", "tap skipBtn", "wait 5", "tap chest1/Chest", "wait 5", "tap chest2/Chest", "wait 5", "tap chest3/Chest", "wait 5",
            "tap MultiChestsRewardsWindow/nextButton", "wait 10");
        // Back in the city, the chests' weapon leads the gear lesson (the weapon drawn at random), then the map's challenge lesson.
        told = NewPlayer.Type("tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap rightItem/btn", "screen");
        string weapon = told.Find(line => line.Contains("/EquipableItems/") && line.EndsWith("/btn")).Substring("  touch ".Length);
        NewPlayer.Type("tap " + weapon, "wait 1", "tap nextButton", "wait 2", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton",
            "tap power", "tap randomMissionWindow/closeButton", "wait 2", "tap EventPoint/Gladiator Festival", "wait 2");
        // The completed event's claim gives the stage's hero tokens.
        told = NewPlayer.Type("tap m_claimRewardButton", "wait 2", "screen");
        Assert.Contains(told, line => line.EndsWith("/nameTxt: \"Leonidas's hero tokens\""));
        NewPlayer.Type("tap claimBtn", "wait 3");
        Assert.Equal(10, GFFResourcesManager.Instance.GetResource(ResourceTypes.LEONIDAS_HERO_TOKEN));

        // The city's start with the tokens owned shows their lesson; a touch on a building meanwhile is not taken.
        told = NewPlayer.Type("tap cityBtn", "wait 5", "tap GladiatorResidence", "screen");
        Assert.Contains(told, line => line.EndsWith("TutorialPanel/Text: \"You own a hero's tokens. Gather enough of them to unlock him in the heroes' residence.\""));
        Assert.DoesNotContain(told, line => line.Contains("buildingSelectedButtons"));
        told = NewPlayer.Type("tap nextButton", "wait 2", "tap mapButton", "wait 5", "tap cityBtn", "wait 5", "screen");
        Assert.DoesNotContain(told, line => line.Contains("TutorialPanel/Text"));
    }

    // A stage's hero tokens beyond what the hero still needs are paid as hard coins; the stage's reward itself stays as configured.
    [Fact]
    public void AStagesHeroTokensCutToWhatTheHeroNeedsLeaveTheStagesRewardWholeForTheNextReckoning()
    {
        NewPlayer.InTheCity();
        var leonidas = ScriptableObject.CreateInstance<HeroFigtherSO>();
        Engine.Set(leonidas, "m_name", "LEONIDAS_NAME");
        leonidas.costToUnlockByResources = new[] { new GFFResourcesCollection(ResourceTypes.LEONIDAS_HERO_TOKEN, 100) };
        FighterManager.Instance.heroesUnlocks.heroes.Add(leonidas);
        var events = new GameObject("SinglePlayerEventsManager").AddComponent<SinglePlayerEventsManager>();
        events.heroTokensToHardCoinsConversion = 10;
        var stageReward = new ChestReward.ChestRewardInfo();
        stageReward.guaranteeResources.Add(new ChestReward.ResourceAndQuantity { reward = "Leonidas Token Reward", quantity = 120 });
        int leonidasTokens = 0, minotaurTokens = 0;

        ChestReward.ChestRewardInfo reward = events.FixRewardForHeroTokens(stageReward, ref leonidasTokens, ref minotaurTokens);

        Assert.Equal(100, reward.guaranteeResources[0].quantity);
        Assert.Equal(200, reward.hardCoinsContent);
        Assert.Equal(120, stageReward.guaranteeResources[0].quantity);
        Assert.Equal(0, stageReward.hardCoinsContent);
    }
}
