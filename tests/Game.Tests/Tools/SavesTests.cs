using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Saves, blocked play and notifications as the player meets them: typed commands in the city, against the service
// stand-in; what the service's answer alone can open is read from a save that holds it.
public class SavesTests
{
    readonly List<string> log = new List<string>();

    void Run(params string[] _lines)
    {
        foreach (string line in _lines)
            Program.Command(line, log.Add);
    }

    /// <summary>
    /// The city after the first combat, where the device's log (requests, notifications) is kept. The notifications are
    /// on until the city asks (the shared start, NewPlayer, answers no).
    /// </summary>
    void InTheCity()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        Application.logMessageReceived += (message, trace, type) => log.Add(message);
    }

    /// <summary>The starting tutorial's touches up to the residence's build.</summary>
    void BuildTheResidence()
    {
        Run("tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton", "tap buildButton", "tap GLADIATORS",
            "tap ConstructionInfo/buildButton", "tap okButton");
    }

    [Fact]
    public void ComingBackToTheGameShowsTheSyncWindowUntilTheOnlineBootHasSignedInAgain()
    {
        NewPlayer.InTheCity(log);
        Run("leave 600");
        SyncWindow sync = GameFSM.Instance.prefabs.syncWindow;
        Assert.True(sync.gameObject.activeSelf);
        Assert.Equal("Synchronizing", sync.title.text);
        Run("wait 2");
        Assert.False(sync.gameObject.activeSelf);
        Assert.Contains("GameSparks request: AuthenticationRequest", log);
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
    }

    [Fact]
    public void LeavingWhileABuildingIsBuiltSchedulesItsNotificationWhichComingBackCancels()
    {
        InTheCity();
        BuildTheResidence();
        Run("leave 10");
        string scheduled = log.Find(line => line.EndsWith(" s: Gladiator Residence is built. Come back to your city!"));
        Assert.NotNull(scheduled);
        string id = scheduled.Split(' ')[3];
        Assert.Contains("EtceteraAndroid (stand-in): notification " + id + " cancelled", log);
        Assert.Empty(GameFSM.userSaveGame.androidNotificationsId);
    }

    [Fact]
    public void ABuildingThatOnlyWaitsForItsTapGetsNoNotification()
    {
        InTheCity();
        BuildTheResidence();
        Run("wait 70");
        log.Clear();
        Run("leave 10");
        Assert.DoesNotContain(log, line => line.Contains("Come back to your city"));
    }

    /// <summary>The next start with no way to the game's host: the stored answers of the server are all the boot has.</summary>
    static FSM.FSMState NextStartOffline(Action<UserLocalData> _stored)
    {
        Engine.ToTheCityPastTheFirstCombat();
        _stored(GameFSM.userSaveGame);
        SaveGameManager.Instance.ForceLocalSave();
        EngineLoop.RunFrames(300, () => !SaveGameManager.Instance.IsSaving);
        Engine.NextStart();
        string empty = Path.Combine(Path.GetTempPath(), "game-tests-no-web");
        Directory.CreateDirectory(empty);
        Environment.SetEnvironmentVariable("GAME_WEB_FOLDER", empty);
        try { return Program.Boot(_ => { }); }
        finally { Environment.SetEnvironmentVariable("GAME_WEB_FOLDER", null); }
    }

    [Fact]
    public void ABanTheServerGaveIsShownOnTheNextStartOfflineAndThePlayGoesNoFurther()
    {
        FSM.FSMState reached = NextStartOffline(data => data.banInfo = new BanInfo { banned = true });
        Assert.Same(GameFSM.Instance.checkCanPlayState, reached);
        BanWindow ban = GameFSM.Instance.prefabs.banWindow;
        Assert.True(ban.gameObject.activeSelf);
        Assert.Equal(new[] { "Banned", "Your account has been banned.", "The ban has no end date." }, new[] { ban.title.text, ban.msg.text, ban.banReason.text });
    }

    [Fact]
    public void AMaintenanceTheServerSetIsShownOnTheNextStartOfflineWithNoRestart()
    {
        FSM.FSMState reached = NextStartOffline(data => data.GetUserInfo().maintenance = true);
        Assert.Same(GameFSM.Instance.checkCanPlayState, reached);
        BlockPlayWindow block = GameFSM.Instance.prefabs.blockPlayWindow;
        Assert.True(block.gameObject.activeSelf);
        Assert.Equal("Your account is under maintenance. Please come back later.", block.msg.text);
        Assert.False(block.restartButton.gameObject.activeSelf);
    }
}
