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
    }

    void Told(string _message, string _trace, LogType _type)
    {
        if (_message.StartsWith("GameSparks request:"))
            told.Add(_message);
    }

    /// <summary>A first start's city, its tutorial played by typed touches, and the first gladiator hired.</summary>
    void WithAGladiator()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        Application.logMessageReceived += Told;
        Run("tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton", "tap buildButton", "tap GLADIATORS",
            "tap ConstructionInfo/buildButton", "tap okButton", "wait 300", "tap GladiatorResidence",
            "tap nextButton", "tap GladiatorResidence", "tap hireGladiatorButton", "tap nextButton", "tap buyHardButton", "tap openButton", "wait 10",
            "tap hireFighterButton", "type inputText Spartacus", "tap writeNameWindow/okButton", "tap exitButton");
        told.Clear();
    }

    /// <summary>The arena's defence: the event's set-up arena, the gladiator placed, the set-up sent.</summary>
    static readonly string[] ArenaDefence =
        { "tap multiplayerButton", "tap MultiplayerEventInfo/configureButton", "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap saveConfigButton", "wait 5" };

    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, told.Add);
    }

    List<string> Screen()
    {
        var shown = new List<string>();
        Program.Command("screen", shown.Add);
        return shown;
    }

    [Fact]
    public void TheDefenceIsSentThenAFightFindsNoOpponentAndIsFoughtAgainstAMadeUpOneWithItsFameChangingTheDivision()
    {
        WithAGladiator();
        Run(ArenaDefence.Take(4).ToArray());
        // With no gladiator placed yet the set-up can't be sent: its button takes no touch.
        Assert.DoesNotContain(Screen(), line => line.Contains("saveConfigButton"));
        Run(ArenaDefence.Skip(4).ToArray());
        Assert.Contains("GameSparks request: LogEventRequest SAVE_USER_INFO", told);
        Assert.Equal(1, GameFSM.gameData.SearchMultiplayerEvent("Arena").fightersConfig.Count);

        // The next start: the map's lesson, whose first mission's fame promotes the player once the city's windows show.
        Engine.NextStart();
        Program.Boot(_ => { });
        Application.logMessageReceived += Told;
        Run("wait 2", "tap nextButton", "wait 2", "tap mapButton", "wait 3", "tap nextButton", "wait 2", "tap CampaignMatch_0_0-0 (CAMPAIGN)", "wait 2",
            "tap costButton/buyButton", "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 40",
            "tap skipBtn", "wait 3", "tap noButton", "wait 3");
        Assert.Contains("  text  CityHud/WINDOWS/divisionChangeWindow/mainTitle: \"Promoted!\"", Screen());
        told.Clear();
        // The defence, held only until a save, is set again; then a fight: the service names no opponent, so a made-up one.
        Run(new[] { "tap divisionChangeWindow/background", "wait 1", "tap likeFacebookWindow/closeButton", "wait 1" }.Concat(ArenaDefence).ToArray());
        Run("tap multiplayerButton", "tap MultiplayerEventInfo/enterCombatButton/buyButton", "wait 3");
        Assert.Equal(new[] { "GameSparks request: LogEventRequest AROUND_DIFFICULTY_LEADERBOARD_REQUEST", "GameSparks request: LogEventRequest GET_SERVER_TIME" },
            told.SkipWhile(line => !line.Contains("AROUND_DIFFICULTY")).Take(2));
        Assert.Contains(Screen(), line => line.StartsWith("  text  NewCombatHud/enemyNameLabel: "));
        Run("tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 40");
        Assert.Contains("  text  NewCombatHud/EndGameWindow/fameText: \"-15\"", Screen());
        Assert.Contains("GameSparks request: LogEventRequest POST_TO_SHARD", told);
        Run("tap skipBtn", "wait 3", "tap rateWindow/noBtn", "wait 3");
        Assert.Contains("GameSparks request: LogEventRequest RETRIEVE_MATCH_RESULTS", told);
        Assert.Contains("  text  CityHud/WINDOWS/divisionChangeWindow/mainTitle: \"Demoted\"", Screen());
        // The arena's one fight is fought: its card says so in place of the fight's button.
        Run("tap divisionChangeWindow/background", "wait 1", "tap multiplayerButton");
        Assert.Contains("  text  CityHud/WINDOWS/multiplayerEventsWindow/MultiplayerEventInfo/error: \"You have fought all of this event's combats.\"", Screen());
    }

    [Fact]
    public void TheEventsTournamentInfoRankingsAndDetailsOpenFromTheMultiplayerButtonTheBoardsAskedAndEmpty()
    {
        WithAGladiator();
        Run("tap multiplayerButton", "tap tournamentInfoButton", "wait 1");
        Assert.Contains("  text  CityHud/WINDOWS/multiplayerInfoWindow/info: \"Win fights to earn score for the weekly tournament; the best ranks win prizes.\"", Screen());
        // The tournament's prize can't be claimed before its season ends: the claim asks the service nothing.
        Run("tap multiplayerInfoWindow/closeButton", "wait 1", "tap claimButton", "wait 1");
        Assert.Empty(told.Where(line => line.StartsWith("GameSparks request:") && !line.EndsWith("AroundMeLeaderboardRequest")));
        Run("tap rankingButton", "wait 1", "tap localButton", "wait 1");
        Assert.Equal(2, told.Count(line => line == "GameSparks request: LeaderboardDataRequest"));
        Assert.Contains("  text  CityHud/WINDOWS/rankingWindow/errorContent/label: \"No one is on this board yet.\"", Screen());
        Run("tap rankingWindow/closeButton", "wait 1", "tap MultiplayerEventInfo/infoButton", "wait 1");
        List<string> shown = Screen();
        Assert.Contains("  text  CityHud/WINDOWS/multiplayerEventsDetailWindow/anchor0/MultiplayerEventDetailWindowDescriptionModule/eventInformation: \"Set up a defence and fight for score.\"", shown);
        Assert.Contains("  text  CityHud/WINDOWS/multiplayerEventsDetailWindow/anchor2/MultiplayerEventDetailWindowSpecialEventModule/progressValue: \"0/1\"", shown);
    }
}
