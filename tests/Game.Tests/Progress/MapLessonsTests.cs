using System.Collections.Generic;
using System.Linq;
using Xunit;

// Lessons typed through from the shared new player's city (NewPlayer): the map's first challenge, the heroes' residence
// at the headquarters' second level, the tailor's looks and its tint bottles; each once.
public class MapLessonsTests
{
    const string Panel = "  text  TutorialPanel/Text: ";

    /// <summary>The lesson's texts shown in _told, in order.</summary>
    static IEnumerable<string> Texts(IEnumerable<string> _told)
    {
        return _told.Where(line => line.StartsWith(Panel)).Select(line => line.Substring(Panel.Length));
    }

    // The first mission won, the map's next visit shows its challenge: two dialogs, then the arrow on it (the mission
    // chest's touch meanwhile is not taken), the challenge touched opens its window; the next visit shows no lesson.
    [Fact]
    public void TheChallengeAfterTheFirstWinIsShownByItsLessonOnce()
    {
        NewPlayer.InTheCity();
        List<string> told = NewPlayer.Type("tap divisionChangeWindow/closeButton", "tap mapButton", "wait 5", "screen", "tap nextButton", "screen",
            "tap nextButton", "tap MissionChest/Chest", "screen");
        Assert.Equal(new[] { "\"A challenge has turned up on the map.\"", "\"Win it for gold and a challenge token. Touch it.\"" }, Texts(told).Distinct());
        Assert.DoesNotContain(told, line => line.Contains("ErrorMessage"));
        told = NewPlayer.Type("tap power", "screen");
        Assert.Contains("  text  MapCanvas/MapHud/WINDOWS/randomMissionWindow/levelNameTxt: \"Challenge 1\"", told);
        Assert.True(Tutorial.Instance.isTutorialDone<FirstChallengeTutorial>());
        told = NewPlayer.Type("tap randomMissionWindow/closeButton", "tap cityBtn", "wait 5", "tap mapButton", "wait 5", "screen");
        Assert.Empty(Texts(told));
    }

    // A challenge won: its rounds fought; back in the city an hour on, the map's next visit takes the won challenge away and
    // the one after places a new one.
    static readonly string[] ChallengeWon =
    {
        "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton", "wait 60", "tap toCombatButton",
        "wait 2", "tap freeButton#1", "tap SelectPowerUpWindow/toCombatButton", "wait 60", "tap skipBtn", "wait 5",
        "wait 3700", "tap mapButton", "wait 5", "tap cityBtn", "wait 5",
    };

    // Five challenges won bring, on the next visit, a hard one to a free place beside the last won and its lesson's dialog (the boss's touch
    // meanwhile is not taken); its next button ends it and shows the hard challenge on the map (its window: "Hard"); the next start's map shows no lesson.
    [Fact]
    public void FiveChallengesWonBringTheHardChallengeAndItsLessonOnce()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power");
        for (int won = 1; won < 5; won++)
            NewPlayer.Type(ChallengeWon.Concat(new[] { "tap mapButton", "wait 5", "tap power" }).ToArray());
        NewPlayer.Type(ChallengeWon.Take(ChallengeWon.Length - 2).ToArray());
        List<string> told = NewPlayer.Type("tap \"Gladiator Gannicus\"", "screen");
        Assert.Equal(new[] { "\"Your wins have brought a hard challenge. Its rewards are greater.\"" }, Texts(told));
        Assert.DoesNotContain(told, line => line.Contains("WINDOWS/"));
        told = NewPlayer.Type("tap nextButton", "wait 2", "screen");
        Assert.True(Tutorial.Instance.isTutorialDone<FirstHardChallengeTutorial>());
        Assert.Single(told, line => line.Contains("/Challenges/Points/ChallengePoint") && line.EndsWith("(CHALLENGE)"));
        Assert.Equal(1, GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID).GetRandomMatchsCount(MatchDifficulties.HARD));
        Assert.Contains("  text  MapCanvas/MapHud/WINDOWS/randomMissionWindow/difficulty: \"Hard\"", NewPlayer.Type("tap power", "screen"));
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Empty(Texts(NewPlayer.Type("wait 3", "tap mapButton", "wait 5", "screen")));
    }

    // The headquarters at level 2: the lesson's dialog, its arrow on the build button, then on the build window's
    // gladiators' tab (the tab of all buildings is not taken meanwhile), which lists the heroes' residence; not again.
    [Fact]
    public void TheHeadquartersSecondLevelLeadsToTheHeroesResidenceOnce()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type("tap divisionChangeWindow/closeButton");
        List<string> told = NewPlayer.Type(CityJobsTests.HeadquartersLevelTwo.Concat(new[] { "screen" }).ToArray());
        Assert.Equal(new[] { "\"Your city can house heroes now. Build the heroes' residence.\"" }, Texts(told));
        told = NewPlayer.Type("tap nextButton", "tap buildButton", "tap NONE", "screen", "tap GLADIATORS", "screen");
        Assert.DoesNotContain(told.TakeWhile(line => line != "> tap GLADIATORS"), line => line.EndsWith("/constructionWindow/NONE"));
        Assert.Contains("  text  CityHud/Hud/WINDOWS/constructionWindow/gridTransform/ConstructionInfo/buildName: \"Heroes Residence\"", told);
        Assert.True(Tutorial.Instance.isTutorialDone<HeroesTutorialShowBuilding>());
        Engine.NextStart();
        Program.Boot(_ => { });
        // (The city's level, its window closed before its chest, brings the multiplayer's lesson on this start.)
        Assert.DoesNotContain("\"Your city can house heroes now. Build the heroes' residence.\"", Texts(NewPlayer.Type("wait 3", "screen")));
    }

    // The tailor built and a skin tone bought and applied: the next start leads through its looks (the residence's touch meanwhile is not
    // taken), the armour's free tint applied, then the tint bottles' way to the tailor; the start after shows neither.
    [Fact]
    public void TheTailorStandingLeadsItsLooksLessonThenTheTintBottlesOnce()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60",
            "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 70", "tap Tailor", "tap Tailor",
            "tap specialButton", "tap Spartacus/actionButton", "wait 2", "tap Skin", "tap m_skinColors/tint", "tap offer/buyButton#2", "tap m_applyButton",
            "tap closeButton");
        Engine.NextStart();
        Program.Boot(_ => { });
        List<string> told = NewPlayer.Type("wait 3", "screen", "tap nextButton", "tap GladiatorResidence", "screen", "tap Tailor", "tap specialButton",
            "wait 1", "screen", "tap nextButton", "tap Spartacus/actionButton", "wait 2", "screen", "tap nextButton", "tap m_basicColors/tint", "wait 1",
            "screen", "tap nextButton", "tap m_applyButton", "wait 1", "screen", "tap nextButton", "wait 2", "screen");
        Assert.DoesNotContain(told.TakeWhile(line => line != "> tap Tailor"), line => line.EndsWith("buildingName: \"Gladiator Residence\""));
        Assert.Equal(new[]
        {
            "\"This is the tailor. Your gladiators change their looks here.\"", "\"Choose the gladiator to dress.\"",
            "\"Touch a tint to colour his armour. This one is free.\"", "\"Touch apply to dress him.\"",
            "\"More tints come from chests and the tailor's shop.\"", "\"You have tint bottles. Use them at the tailor.\"",
        }, Texts(told));
        Assert.True(Tutorial.Instance.isTutorialDone<CustomizationTutorial>());
        NewPlayer.Type("tap nextButton", "wait 2", "tap Tailor", "tap specialButton");
        Assert.True(Tutorial.Instance.isTutorialDone<TintBottleTutorial>());
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Empty(Texts(NewPlayer.Type("wait 3", "screen")));
        // The tailor's offer, read back from the save; its first tint, dearer than the hard coins held, opens the shop to sell them.
        told = NewPlayer.Type("tap Tailor", "tap specialButton", "tap Spartacus/actionButton", "wait 2", "tap offer/buyButton#1", "screen");
        Assert.Equal(new[] { "\"75\"", "\"1\"", "\"150\"" }, told.Where(line => line.Contains("/offer/item/m_numberText: ")).Select(line => line.Split(' ').Last()));
        Assert.Contains(told, line => line.StartsWith("  touch GladiatorShopWindow/shopGrp/hardCoinPack0/buyButton"));
    }
}
