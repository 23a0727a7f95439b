using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs whose result the server holds, played on the answer files a README example ships
// (stubs/GameSparks/Answers/<job>/), copied to a folder that GAME_ANSWERS_FOLDER names for the test's starts.
public class AnswerFilesTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-answers", Path.GetRandomFileName());
    readonly List<string> logged = new List<string>();

    public void Dispose()
    {
        Application.logMessageReceived -= Logged;
        Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", null);
        DeveloperMenu.DeveloperMenuEnabled = false;
    }

    void Logged(string _message, string _trace, LogType _type)
    {
        logged.Add(_message);
    }

    /// <summary>The job's answer files in the folder the next starts answer from.</summary>
    void Answers(string _job)
    {
        NewPlayer.Answers(_job, folder);
    }

    /// <summary>A start of the program (a scene's name: its own); the state it reached, and what it logs from then on.</summary>
    string Boot(string _scene = "Splash")
    {
        Application.logMessageReceived -= Logged;
        Application.logMessageReceived += Logged;
        return Program.Boot(_ => { }, _scene).GetType().Name;
    }

    static List<string> Screen()
    {
        return NewPlayer.Type("screen");
    }

    [Fact]
    public void ASaveIsKeptAsTheCloudSaveTheNextStartsCheckLoadsANewDeviceHasNoneToLoad()
    {
        Answers("cloud-save");
        Engine.Fresh();
        Boot();
        NewPlayer.Type(FirstCombatTests.Playthrough);
        Assert.True(File.Exists(Path.Combine(folder, "uploads", "GameData")));
        Assert.Contains("GameSparks upload kept: uploads/GameData", logged);
        UserInfo user = GameFSM.userSaveGame.GetUserInfo();
        Assert.Equal("GameData", user.lastUploadId);
        Assert.Equal("GameData", user.RebornCloudGameSaveFileId["GameData"]);

        // The next start: the sign-in asks for the check, which loads the cloud save's user info by its key; none
        // is answered, so the city stays the device's.
        Engine.NextStart();
        logged.Clear();
        Assert.Equal("CityState", Boot());
        Assert.Contains("GameSparks request: LogEventRequest ONLINE_SAVE", logged);

        // A new device: no save recorded, so the check has nothing to load and the first combat opens.
        Engine.Fresh();
        logged.Clear();
        Assert.Equal("CombatState", Boot());
        Assert.DoesNotContain("GameSparks request: LogEventRequest ONLINE_SAVE", logged);
    }

    [Fact]
    public void ABanMaintenanceAForcedUpdateAndAnotherDevicesSignInBlockPlayWithTheirWindows()
    {
        Answers("banned");
        Engine.Fresh();
        Assert.Equal("CheckCanPlayState", Boot());
        Assert.Contains("GameSparks request: LogEventRequest GET_USER_BAN <- GET_USER_BAN.json", logged);
        Assert.Contains("  text  BanWindow/banReason: \"The ban has no end date.\"", Screen());
        NewPlayer.Type("tap termsOfServiceButton");
        Assert.Contains(logged, line => line.StartsWith("Application.OpenURL: http://game-terms.example/"));

        Answers("maintenance");
        Engine.Fresh();
        Assert.Equal("CheckCanPlayState", Boot());
        Assert.Contains("  text  BlockPlayWindow/title: \"Maintenance\"", Screen());

        Answers("force-update");
        Engine.Fresh();
        Assert.Equal("CheckCanPlayState", Boot());
        NewPlayer.Type("tap ForceUpdateWindow/updateBtn");
        Assert.Contains("Application.OpenURL: https://store.example/game", logged);

        // A forced update no newer than the game's version blocks nothing.
        File.WriteAllText(Path.Combine(folder, "AuthenticationRequest.json"), "{\"scriptData\": {\"AndroidGameVersion\": \"1.0.0\", \"AndroidForcedUpdate\": \"True\"}}");
        Engine.Fresh();
        Assert.Equal("CombatState", Boot());

        File.Delete(Path.Combine(folder, "AuthenticationRequest.json"));
        Answers("concurrent-login");
        Engine.Fresh();
        Assert.Equal("CombatState", Boot());
        Assert.Contains("  text  GameFSM/onlineManager/ConcurrentLoginConflictWindow/title: \"Connection lost\"", Screen());
        // Its no leaves the window up: only a restart goes on.
        NewPlayer.Type("tap noButton");
        Assert.Contains(Screen(), line => line.EndsWith("ConcurrentLoginConflictWindow/yesButton"));
        // Its yes restarts the game: a new boot signs in again and opens the first combat anew.
        GameFSM first = GameFSM.Instance;
        logged.Clear();
        NewPlayer.Type("tap yesButton", "wait 10");
        Assert.NotSame(first, GameFSM.Instance);
        Assert.Contains("GameSparks request: AuthenticationRequest", logged);
        Assert.Same(GameFSM.Instance.combatState, GameFSM.Instance.fsm.GetCurrentState());
    }

    [Fact]
    public void AnotherPlayersCityIsVisitedFromItsKeptSaveAndLeftBackToTheOwnCity()
    {
        Answers("visit");
        Engine.ToTheCityPastTheFirstCombat();
        Engine.NextStart();
        Boot("DeveloperScene");
        NewPlayer.Type("tap toCity", "wait 2", "tap visitCity", "wait 5");
        List<string> shown = Screen();
        Assert.Contains("  text  CityHud/Hud/spectatorHud/userName: \"Crixus\"", shown);
        Assert.Contains("  touch CityHud/Hud/spectatorHud/goBackButton", shown);
        // The visitor's own HUD is hidden: its resource bars (resourcesHud) and buttons (hud).
        Assert.DoesNotContain(shown, line => line.Contains("CityHud/Hud/resourcesHud/") || line.Contains("CityHud/Hud/hud/"));
        Assert.True(GameFSM.Instance.isSpectator);
        NewPlayer.Type("tap goBackButton", "wait 5");
        Assert.False(GameFSM.Instance.isSpectator);
        shown = Screen();
        Assert.DoesNotContain(shown, line => line.Contains("spectatorHud"));
        Assert.Contains("  touch CityHud/Hud/resourcesHud/goldBar/bar", shown);
    }

    [Fact]
    public void AFightsMatchIsKeptAndSavedADefenceResultOnItListsReplaysAndIsAvenged()
    {
        Answers("defence");
        File.Delete(Path.Combine(folder, "RETRIEVE_MATCH_RESULTS.json"));
        NewPlayer.InTheCity(logged);
        UnityEngine.Random.InitState(24);
        // The multiplayer opens with the city's first level, through its lessons (a league fight lost).
        NewPlayer.Type(new[] { "wait 3", "tap divisionChangeWindow/background", "wait 1" }.Concat(MultiplayerLessonsTests.FirstLevel).Concat(MultiplayerLessonsTests.Lessons).ToArray());
        NewPlayer.Type("tap multiplayerButton", "tap MultiplayerEventInfo/configureButton",
            "wait 3", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "wait 2", "tap saveConfigButton", "wait 5", "tap divisionChangeWindow/background", "wait 1");
        logged.Clear();
        // The fight, with an order given: a fight's replay holds the player's actions.
        NewPlayer.Type("tap multiplayerButton", "tap MultiplayerEventInfo/enterCombatButton/buyButton", "wait 3", "tap referenceFighterInfo/button",
            "tap Cell(0,-2)", "wait 2", "tap toCombatButton", "wait 3", "drag \"Gladiator Spartacus\" \"Gladiator Marcus Varro#1\"", "wait 120");
        string match = logged.Single(line => line.StartsWith("GameSparks upload kept: uploads/MatchResult_Arena_")).Substring("GameSparks upload kept: uploads/".Length);
        Assert.Contains("GameSparks request: LogEventRequest SAVE_MATCH_RESULT", logged.SkipWhile(line => !line.Contains(match)));

        // The next start: the service answers a defence result whose match file is the kept one.
        NewPlayer.Type("tap skipBtn", "wait 5", "tap nextButton", "wait 1");
        Engine.NextStart();
        Answers("defence");
        File.Copy(Path.Combine(folder, "uploads", match), Path.Combine(folder, "uploads", "ArenaDefence"));
        Boot();
        NewPlayer.Type("wait 3", "tap noButton", "tap divisionChangeWindow/background", "wait 3", "tap xBtn", "tap onlineResultsBtn", "wait 2");
        List<string> shown = Screen();
        Assert.Contains(shown, line => line.EndsWith("/userNameLabel: \"Crixus\""));
        Assert.Contains(shown, line => line.EndsWith("/wonOrLostTitle: \"Defeat\""));
        NewPlayer.Type("tap replayButton", "wait 5");
        Assert.True(CombatManager.Instance.IsReplayAvailable);
        // The replay plays the fight to its end, each of its checks matching the recorded fight's.
        logged.Clear();
        NewPlayer.Type("tap startReplay", "wait 120");
        Assert.Contains(logged, line => line.StartsWith("DeltaDNA (stand-in) event: replayCompleted"));
        Assert.Contains("  text  NewCombatHud/EndGameWindow/skipBtn/label: \"Next\"", Screen());
        // Revenge, on a start after: the results kept in the log.
        Engine.NextStart();
        Boot();
        NewPlayer.Type("wait 3", "tap divisionChangeWindow/background", "wait 1", "tap nextButton", "wait 1", "tap xBtn", "tap onlineResultsBtn", "wait 2",
            "tap revengeButton", "wait 5");
        Assert.Contains("  text  NewCombatHud/enemyNameLabel: \"Crixus\"", Screen());
        Assert.True(GameFSM.gameData.GetMatchResultsLog().Single().attacker.DataIsValidForRevenge());

        // A result on a fight with no action of the player's (the lessons' league fight) offers no replay.
        Engine.NextStart();
        NewPlayer.Answers("defence", folder, _text => _text.Replace("ArenaDefence", "LeagueDefence").Replace("1797206400000", "1797249600000"));
        File.Copy(Directory.GetFiles(Path.Combine(folder, "uploads"), "MatchResult_LeagueEvent_*").Single(), Path.Combine(folder, "uploads", "LeagueDefence"));
        Boot();
        NewPlayer.Type("wait 3", "tap xBtn", "tap onlineResultsBtn", "wait 2");
        shown = Screen();
        // Its row is listed, its revenge offered, but no replay.
        Assert.Contains(shown, line => line.StartsWith("  touch ") && line.EndsWith("/revengeButton"));
        Assert.DoesNotContain(shown, line => line.StartsWith("  touch ") && line.EndsWith("/replayButton"));
    }
}
