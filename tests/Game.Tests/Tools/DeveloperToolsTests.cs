/*
 * Drives the developer and users-maintenance scenes through typed commands and checks game state,
 * screen text and logged service requests. Each test boots a named scene through StartIn, which
 * first prepares a save past the first combat, and then feeds command lines through Run. Both
 * Program.Command output and "GameSparks request:" log lines collect in the shared told list.
 * xUnit builds a fresh instance for each test and calls Dispose afterwards, which clears the
 * static developer-menu and maintenance flags that these scenes switch on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The developer tools as Unity's editor plays their scenes: the Player starts in the scene it is given, and the tools
// run by typed touches. The developer menu stays on for the rest of a run that started in its scene: each test ends it.
public class DeveloperToolsTests : IDisposable
{
    readonly List<string> told = new List<string>();

    /// <summary>
    /// Runs each line in order through Program.Command and appends whatever it reports to told, so
    /// later assertions see the output of every command.
    /// </summary>
    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, told.Add);
    }

    /// <summary>A start in _scene, on the save of a first combat played; the service's requests are told.</summary>
    FSM.FSMState StartIn(string _scene)
    {
        Engine.ToTheCityPastTheFirstCombat();
        Engine.NextStart();
        FSM.FSMState reached = Program.Boot(_ => { }, _scene);
        // The handler is subscribed after Boot, so only requests logged from then on reach told,
        // and every other log message is ignored.
        Application.logMessageReceived += (message, trace, type) => { if (message.StartsWith("GameSparks request:")) told.Add(message); };
        return reached;
    }

    public void Dispose()
    {
        // Both flags are static, so without this reset the next test would inherit the previous
        // test's scene mode.
        DeveloperMenu.DeveloperMenuEnabled = false;
        GFFOnlineManager.PerformingMaintenance = false;
    }

    [Fact]
    public void TheDeveloperSceneBootsToItsMenuWhoseGoldRowAddsUpToTheWarehousesAndWhoseCityButtonLeadsToTheCityWithItsDebugHud()
    {
        FSM.FSMState reached = StartIn("DeveloperScene");
        Assert.Same(GameFSM.Instance.developerSceneState, reached);
        Assert.True(DeveloperMenu.DeveloperMenuEnabled);
        Run("type \"resource GOLD/valueToAddInput\" 5000", "tap \"resource GOLD/add\"");
        // Typing 5000 and tapping add is expected to leave the gold at 1000, not at the 5000
        // typed.
        Assert.Equal(1000, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        // The two waits give the scene change its frames before the current state is read.
        Run("tap toCity", "wait 2");
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<CityDebugHud>());
    }

    [Fact]
    public void ReopeningTheConsumablesWindowListsEachConsumableOnce()
    {
        StartIn("DeveloperScene");
        Run("tap consumables", "tap consumablesWindow/close", "tap consumables");
        ConsumableDeveloperWindow window = UnityEngine.Object.FindObjectOfType<ConsumableDeveloperWindow>();
        Assert.Equal(GFFConsumableItemManager.Instance.consumableList.Length, window.createdConsumables.Count);
    }

    [Fact]
    public void TheAdminMenusMatchResultsAreNoneWhenTheServiceAnswersNone()
    {
        StartIn("DeveloperScene");
        List<MatchResultSummary> results = null;
        GFFOnlineManager.Instance.RetrieveMatchResults(false, (response, summaries) => results = summaries);
        // The service answers asynchronously, so if the callback never runs within these frames,
        // results stays null and Assert.Empty fails.
        EngineLoop.RunFrames(5);
        Assert.Empty(results);
    }

    [Fact]
    public void TheUsersMaintenanceSceneBansAUserWithTheMinutesTypedAndSendsNoBanWithoutThem()
    {
        StartIn("UsersMaintenanceScene");
        Assert.True(GFFOnlineManager.PerformingMaintenance);
        Run("type playerIDField someone", "tap banButton");
        // With no banMinutes typed, tapping the ban button must not send SET_USER_BAN; the same
        // tap after typing 60 must send it.
        Assert.DoesNotContain("GameSparks request: LogEventRequest SET_USER_BAN", told);
        Run("type banMinutes 60", "tap banButton");
        Assert.Contains("GameSparks request: LogEventRequest SET_USER_BAN", told);
    }

    [Fact]
    public void TheUsersMaintenanceBanInfoOfABanWithNoEndFillsTheMinutesWithTheZeroThatBanUserTakesAsPermanent()
    {
        StartIn("UsersMaintenanceScene");
        string answers = AnswerFiles.Folder;
        AnswerFiles.Folder = Path.Combine(Application.dataPath, "..", "stubs", "GameSparks", "Answers", "banned");
        // The finally block restores the answer folder even if a command throws, so later tests
        // read the default answers again.
        try { Run("type playerIDField someone", "tap getBanInfoButton", "wait 2"); }
        finally { AnswerFiles.Folder = answers; }
        Assert.Contains("GameSparks request: LogEventRequest GET_USER_BAN <- GET_USER_BAN.json", told);
        // Screen lines are matched exactly, leading spaces included, and the minutes field must
        // read 0 after a ban with no end.
        Assert.Contains("  text  UsersMaintenance/ban/banMinutes: \"0\"", NewPlayer.Type("screen"));
    }

    [Fact]
    public void TheUsersMaintenanceLoginWithAnIdWhoseNameTheServiceDoesNotKnowSaysSoAndGivesItsStartButtonBack()
    {
        StartIn("UsersMaintenanceScene");
        Run("type inputForId nosuchuser", "tap startButton", "wait 5");
        List<string> shown = NewPlayer.Type("screen");
        Assert.Contains("  text  UsersMaintenance/login/errorText: \"Couldn't retrieve the user name\"", shown);
        // The start button being listed as a touch shows that the login can be tried again after
        // the failure.
        Assert.Contains("  touch UsersMaintenance/login/startButton", shown);
    }
}
