using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The boot against the service stand-in, as the Player starts it: online when the game's host answers the
// connection check from the web folder that GAME_WEB_FOLDER names (src/Web by default).
public class OnlineBootTests
{
    static List<string> Start(string _webFolder, out FSM.FSMState _reached)
    {
        Engine.Fresh();
        var log = new List<string>();
        Application.logMessageReceived += (text, stack, type) => log.Add(text);
        Environment.SetEnvironmentVariable("GAME_WEB_FOLDER", _webFolder);
        try { _reached = Program.Boot(_ => { }); }
        finally { Environment.SetEnvironmentVariable("GAME_WEB_FOLDER", null); }
        return log;
    }

    [Fact]
    public void AFirstStartSignsInOnlineAndRegistersTheDevice()
    {
        FSM.FSMState reached;
        List<string> log = Start(null, out reached);

        Assert.Same(GameFSM.Instance.combatState, reached);
        Assert.True(GFFOnlineManager.Instance.IsReady());
        // The registration is read as the success it is: the boot goes on with the online steps (the player's clan).
        int register = log.IndexOf("GameSparks request: LogEventRequest REGISTER_USER_DEVICE");
        Assert.True(log.IndexOf("GameSparks request: AuthenticationRequest") is int signIn && signIn >= 0 && signIn < register);
        Assert.True(log.IndexOf("GameSparks request: LogEventRequest GET_MY_TEAM") > register);
        // The signed-in player's id is the user's.
        Assert.False(string.IsNullOrEmpty(GameFSM.userSaveGame.GetUserInfo().GetUserId(false)));
    }

    [Fact]
    public void ASaveWhoseUploadTheServiceDoesNotKeepEndsAtOnceKeepsTheLastOnlineWriteAndRetriesLater()
    {
        FSM.FSMState reached;
        Start(null, out reached);
        DateTime lastOnlineWrite = GameFSM.userSaveGame.GetUserInfo().GetLastTimeWriteOnlineUtc();

        SaveGameManager.Instance.SaveGameAndUpload("test");
        Assert.True(SaveGameManager.Instance.IsSaving);
        Assert.True(EngineLoop.RunFrames(5, () => !SaveGameManager.Instance.IsSaving));

        Assert.Equal(lastOnlineWrite, GameFSM.userSaveGame.GetUserInfo().GetLastTimeWriteOnlineUtc());
        Assert.True(SaveGameManager.Instance.SecondsLeftToUpload > 0);
    }

    [Fact]
    public void WithTheGamesHostUnreachableTheBootGoesOnOffline()
    {
        string empty = Path.Combine(Path.GetTempPath(), "game-tests-no-web");
        Directory.CreateDirectory(empty);
        FSM.FSMState reached;
        List<string> log = Start(empty, out reached);

        Assert.Same(GameFSM.Instance.combatState, reached);
        Assert.False(GFFOnlineManager.Instance.IsReady());
        Assert.DoesNotContain(log, line => line.StartsWith("GameSparks request:"));
    }
}
