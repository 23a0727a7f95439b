using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The multiplayer's lessons as the player meets them: the city's first level unlocks the multiplayer button, whose
/// lesson leads to the league's defence, the defence's lesson in its arena, then a fight, and its result told.
/// </summary>
public class MultiplayerLessonsTests
{
    /// <summary>The city's first level: a gold mine built and upgraded, an alchemist built, the level's chest claimed.</summary>
    public static readonly string[] FirstLevel =
    {
        "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine", "tap upgradeButton",
        "tap MultiResourceButton/buyButton", "wait 120", "tap GoldMine", "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#1",
        "tap okButton", "wait 30", "tap Alchemist", "wait 5", "tap areaToClickAndOpenChest", "wait 5", "tap claimBtn", "wait 3",
    };

    /// <summary>The lessons the first level starts, played: the league's defence set, a fight found and fought, its result.</summary>
    public static readonly string[] Lessons =
    {
        "tap nextButton", "wait 1", "tap nextButton", "wait 1", "tap multiplayerButton", "wait 1", "tap MultiplayerEventInfoWithDifficulty/configureButton",
        "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap saveConfigButton", "wait 5",
        "tap nextButton", "wait 1", "tap nextButton", "wait 1", "tap multiplayerButton", "wait 1", "tap MultiplayerEventInfoWithDifficulty/enterCombatButton/buyButton",
        "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 120", "tap skipBtn", "wait 5", "tap nextButton", "wait 1", "tap nextButton", "wait 3",
    };

    /// <summary>From the new player's city (its division window closed), the multiplayer unlocked and its lessons played.</summary>
    public static void Unlocked()
    {
        NewPlayer.Type(FirstLevel.Concat(Lessons).ToArray());
    }

    static List<string> Shown(params string[] _lines)
    {
        return NewPlayer.Type(_lines.Concat(new[] { "screen" }).ToArray());
    }

    [Fact]
    public void TheCitysFirstLevelLeadsThroughTheLeaguesDefenceAndAFightOnceAndAChangedLeagueIsTold()
    {
        NewPlayer.InTheCity();
        // Below the city's first level the multiplayer button is hidden.
        Assert.DoesNotContain(Shown("wait 3", "tap divisionChangeWindow/background", "wait 1"), line => line.Contains("multiplayerButton"));
        Assert.Contains("  text  TutorialPanel/Text: \"Your city is known now: other players' gladiators will fight yours.\"", Shown(FirstLevel));
        Assert.Contains("  text  TutorialPanel/Text: \"First choose who defends your city. Touch the multiplayer button.\"", Shown("tap nextButton", "wait 1"));
        // The arrow on the multiplayer button: the HUD's other buttons take no touch (the build button opens nothing).
        List<string> shown = Shown("tap nextButton", "wait 1", "tap buildButton");
        Assert.Equal(new[] { "  touch CityHud/Hud/hud/multiplayerButton" }, shown.Where(line => line.StartsWith("  touch CityHud/Hud/") && !line.EndsWith("/bar")));
        // Then on the league's configure button, its card's only button.
        shown = Shown("tap multiplayerButton", "wait 1");
        Assert.Equal(new[] { "  touch CityHud/Hud/WINDOWS/multiplayerEventsWindow/MultiplayerEventInfoWithDifficulty/configureButton" },
            shown.Where(line => line.Contains("multiplayerEventsWindow/") && line.StartsWith("  touch")));
        // The defence's arena: its lesson's text while the gladiator is placed; the set-up can't be sent before.
        shown = Shown("tap MultiplayerEventInfoWithDifficulty/configureButton", "wait 3");
        Assert.Contains("  text  TutorialCombatPanel/Text: \"Place your gladiators: they defend your city when others attack it.\"", shown);
        Assert.DoesNotContain(shown, line => line.Contains("saveConfigButton"));
        Assert.Contains("  text  TutorialPanel/Text: \"Your defence is set. Now attack another player's city!\"",
            Shown("tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap saveConfigButton", "wait 5"));
        Assert.True(GameFSM.gameData.IsTutorialCompleted(typeof(MultiplayerCombatTutorial)) && GameFSM.gameData.IsTutorialCompleted(typeof(MultiplayerCity1Tutorial)));
        Assert.Contains("  text  TutorialPanel/Text: \"Open the events and find a fight in the league.\"", Shown("tap nextButton", "wait 1"));
        // The fight's entry is paid for the lesson: its arrow on the league's fight button.
        shown = Shown("tap nextButton", "wait 1", "tap multiplayerButton", "wait 1");
        Assert.Equal(new[] { "  touch CityHud/Hud/WINDOWS/multiplayerEventsWindow/MultiplayerEventInfoWithDifficulty/enterCombatButton/buyButton" },
            shown.Where(line => line.Contains("multiplayerEventsWindow/") && line.StartsWith("  touch")));
        // The made-up opponent's three fighters beat the lone gladiator: the city's lesson to hire more gladiators, then the
        // multiplayer's, tell of the lost fight.
        Assert.Contains("  text  TutorialPanel/Text: \"You lost this fight. Hire more gladiators to fight beside him.\"",
            Shown("tap MultiplayerEventInfoWithDifficulty/enterCombatButton/buyButton", "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2",
                "tap toCombatButton", "wait 120", "tap skipBtn", "wait 5"));
        Assert.Contains("  text  TutorialPanel/Text: \"You lost this time. A defeat costs fame: make your gladiators stronger and fight again.\"",
            Shown("tap nextButton", "wait 1"));
        NewPlayer.Type("tap nextButton", "wait 3");
        Assert.True(GameFSM.gameData.IsTutorialCompleted(typeof(MultiplayerCity2Tutorial)) && GameFSM.gameData.IsTutorialCompleted(typeof(MultiplayerCity3Tutorial)));

        // The next start: no lesson again; the fight's fame dropped the player a division, which outdates the league's
        // defence: the city's next visit says so, once.
        Engine.NextStart();
        Program.Boot(_ => { });
        shown = Shown("wait 5");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/divisionChangeWindow/mainTitle: \"Demoted\"", shown);
        Assert.DoesNotContain(shown, line => line.Contains("TutorialPanel"));
        Assert.Contains("  text  TutorialPanel/Text: \"Your league has changed: set your defence again to take part.\"",
            Shown("tap divisionChangeWindow/background", "wait 1", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power",
                "tap randomMissionWindow/closeButton", "tap cityBtn", "wait 5"));
        Assert.DoesNotContain(Shown("tap nextButton", "wait 1", "tap mapButton", "wait 5", "tap cityBtn", "wait 5"), line => line.Contains("TutorialPanel"));
    }
}
