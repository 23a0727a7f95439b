using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The PvP jobs as the player plays them: typed touches from the city's multiplayer button, against the service
// stand-in, which holds no other players: its plain answers are the multiplayer server's.
public class PvpJobsTests : IDisposable
{
    readonly List<string> told = new List<string>();

    public void Dispose()
    {
        Application.logMessageReceived -= Told;
        DeveloperMenu.DeveloperMenuEnabled = false;
    }

    void Told(string _message, string _trace, LogType _type)
    {
        if (_message.StartsWith("GameSparks request:"))
            told.Add(_message);
    }

    /// <summary>The arena's defence: the event's set-up arena, the gladiator placed, the set-up sent.</summary>
    static readonly string[] ArenaDefence =
        { "tap multiplayerButton", "tap MultiplayerEventInfo/configureButton", "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap saveConfigButton", "wait 5" };

    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, told.Add);
    }

    [Fact]
    public void TheDefenceIsSentAFightFindsNoOpponentAndIsFoughtAgainstAMadeUpOneTheFameChangesTheDivisionAndTheResultsTournamentRankingsAndDetailsShow()
    {
        // The new player's city: the map's first mission's fame has promoted the player to Silver. Its window shows on
        // the start after the one whose city's windows got to the check (a touch closes it; with none, it is told so).
        NewPlayer.InTheCity();
        Application.logMessageReceived += Told;
        // The made-up opponent's draw fixed; its three fighters beat the lone gladiator however the fight's dice (the clock's) fall.
        UnityEngine.Random.InitState(24);
        Run("wait 3", "tap divisionChangeWindow/background", "wait 1");
        Assert.Equal("fame 15, division 1", "fame " + GameFSM.userSaveGame.GetUserInfo().GetFame() + ", division " + GameFSM.userSaveGame.GetUserInfo().GetDivision());
        // The city's first level and the multiplayer's lessons: the league's defence and a fight, lost (-15 fame).
        Run(MultiplayerLessonsTests.FirstLevel.Concat(MultiplayerLessonsTests.Lessons).ToArray());
        Assert.Equal(1, GameFSM.gameData.SearchMultiplayerEvent("LeagueEvent").fightersConfig.Count);
        told.Clear();
        Run(ArenaDefence.Take(4).ToArray());
        // With no gladiator placed yet the set-up can't be sent: its button takes no touch.
        Assert.DoesNotContain(NewPlayer.Type("screen"), line => line.Contains("saveConfigButton"));
        Run(ArenaDefence.Skip(4).ToArray());
        Assert.Contains("GameSparks request: LogEventRequest SAVE_USER_INFO", told);
        Assert.Equal(1, GameFSM.gameData.SearchMultiplayerEvent("Arena").fightersConfig.Count);
        // Back in the city, its windows check the results (RETRIEVE_MATCH_RESULTS) and the division the lesson's fight left.
        Assert.Contains("GameSparks request: LogEventRequest RETRIEVE_MATCH_RESULTS", told);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/divisionChangeWindow/mainTitle: \"Demoted\"", NewPlayer.Type("screen"));

        // A fight: the service names no opponent, so the game makes one up.
        Run("tap divisionChangeWindow/background", "wait 1", "tap multiplayerButton", "tap MultiplayerEventInfo/enterCombatButton/buyButton", "wait 3");
        Assert.Equal(new[] { "GameSparks request: LogEventRequest AROUND_DIFFICULTY_LEADERBOARD_REQUEST", "GameSparks request: LogEventRequest GET_SERVER_TIME" },
            told.SkipWhile(line => !line.Contains("AROUND_DIFFICULTY")).Take(2));
        Assert.Contains(NewPlayer.Type("screen"), line => line.StartsWith("  text  NewCombatHud/enemyNameLabel: "));
        Run("tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 120");
        Assert.Contains("  text  NewCombatHud/EndGameWindow/fameText: \"-15\"", NewPlayer.Type("screen"));
        Assert.Contains("GameSparks request: LogEventRequest POST_TO_SHARD", told);
        // Back in the city, the lesson of the league changed (the division fell) holds its windows until touched.
        Run("tap skipBtn", "wait 3", "tap nextButton", "wait 1");
        // The arena's one fight is fought: its card says so in place of the fight's button.
        // The results of the fights on the player's defence, from the city's flag: the service answers none.
        Run("tap xBtn", "tap onlineResultsBtn", "wait 1");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/multiplayerResultsWindow/noResultsError/label: \"No one has attacked you yet.\"", NewPlayer.Type("screen"));
        Run("tap multiplayerResultsWindow/closeButton", "tap multiplayerButton", "wait 1");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/multiplayerEventsWindow/MultiplayerEventInfo/error: \"You have fought all of this event's combats.\"", NewPlayer.Type("screen"));

        // The tournament's info; its prize can't be claimed before its season ends (the claim asks the service nothing).
        Run("tap tournamentInfoButton", "wait 1");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/multiplayerInfoWindow/info: \"Win fights to earn score for the weekly tournament; the best ranks win prizes.\"", NewPlayer.Type("screen"));
        told.Clear();
        Run("tap multiplayerInfoWindow/closeButton", "wait 1", "tap claimButton", "wait 1");
        Assert.Empty(told.Where(line => line.StartsWith("GameSparks request:") && !line.EndsWith("AroundMeLeaderboardRequest")));
        // The league's ranking, the world's and the country's boards: asked, and empty.
        Run("tap MultiplayerEventInfoWithDifficulty/rankingButton", "wait 1", "tap localButton", "wait 1");
        Assert.Equal(2, told.Count(line => line == "GameSparks request: LeaderboardDataRequest"));
        Assert.Contains("  text  CityHud/Hud/WINDOWS/rankingWindow/errorContent/label: \"No one is on this board yet.\"", NewPlayer.Type("screen"));
        // The arena's details: its description and its one combat, lost.
        Run("tap rankingWindow/closeButton", "wait 1", "tap MultiplayerEventInfo/infoButton", "wait 1");
        List<string> shown = NewPlayer.Type("screen");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/multiplayerEventsDetailWindow/anchor0/MultiplayerEventDetailWindowDescriptionModule/eventInformation: \"Set up a defence and fight for score.\"", shown);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/multiplayerEventsDetailWindow/anchor2/MultiplayerEventDetailWindowSpecialEventModule/progressValue: \"1/1\"", shown);
    }

    [Fact]
    public void AFightLeftUnfinishedIsWarnedOfOnTheNextStartOnceTheInfirmarysLessonIsDone()
    {
        NewPlayer.InTheCity();
        // The map's second mission fought and surrendered after its first blows (its dice are the clock's): the gladiator
        // comes back wounded (a lost fight leaves the player on the map).
        Run("wait 3", "tap divisionChangeWindow/background", "wait 1", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton", "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton",
            "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton", "wait 15", "tap surrenderButton", "wait 5", "tap skipBtn", "wait 5", "tap cityBtn", "wait 5", "tap nextButton");
        // The first infirmary built: its lesson leads the wounded gladiator's heal.
        Run("tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton#2", "tap okButton", "wait 130", "tap Infirmary");
        Assert.Contains("  text  TutorialPanel/Text: \"Your gladiator is hurt. Heal him in the infirmary.\"", NewPlayer.Type("screen"));
        Run("tap nextButton", "tap Infirmary", "tap specialButton", "tap actionButton", "wait 120");
        Assert.True(GameFSM.gameData.IsTutorialCompleted(typeof(HealGladiatorTutorial)));
        // The city's first level (the infirmary's experience makes the gold mine's upgrade reach it) and the multiplayer's
        // lessons up to the league's fight; the game sent to the background in its middle, then quit.
        Run("tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#5", "tap okButton", "wait 30", "tap GoldMine", "tap upgradeButton",
            "tap MultiResourceButton/buyButton", "wait 120", "tap GoldMine", "wait 5", "tap areaToClickAndOpenChest", "wait 5", "tap claimBtn", "wait 3");
        Run(MultiplayerLessonsTests.Lessons.TakeWhile(line => line != "wait 120").ToArray());
        Run("wait 5", "leave 10");
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Contains("  text  CityHud/Hud/WINDOWS/onGoingMatchWarningWindow/message: \"You left your last fight before its end.\"", NewPlayer.Type("wait 5", "screen"));
        Run("tap onGoingMatchWarningWindow/closeButton");
        Assert.False(GameFSM.gameData.ThereIsAnOnGoingMatch());
    }

    [Fact]
    public void AVisitOfTheDevelopersOwnCityAsksTheServiceForItsSaveAndSaysThatNoneCameBack()
    {
        // The city's debug HUD, on a start in the developer tools' scene, visits the player's own city as another's.
        Engine.ToTheCityPastTheFirstCombat();
        Engine.NextStart();
        Program.Boot(_ => { }, "DeveloperScene");
        Application.logMessageReceived += Told;
        Run("tap toCity", "wait 2", "tap visitCity", "wait 1");
        Assert.Contains("GameSparks request: LogEventRequest LOAD_USER_INFO", told);
        Assert.Contains("  text  CityHud/Hud/ErrorMessage: \"There was a problem loading the data.\"", NewPlayer.Type("screen"));
    }
}
