/*
 * Tests local saving and loading through a GameFSM set up as in the Splash scene, with a
 * SaveGameManager and the managers a save reads. Each test boots through BootSaving, which calls
 * Engine.Fresh, deletes the save files, and loads to get starting data before saving and loading
 * again. The checks cover a name and a stat surviving in each conversion mode, a new user when
 * there is no save, and a fallback when the main user save is corrupted.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
    // The Splash scene's GameFSM object as the game sets it up: the GameFSM (its inspector fields;
    // its boot is not run here), the SaveGameManager beside it, and the managers a save reads.
    static SaveGameManager BootSaving(ConversionMode _writeMode)
    {
        Engine.Fresh();
        GameObject owner = new GameObject("GameFSM");
        // The object stays inactive while writeMode, gamePWD and Instance are set, so its
        // components see them when it is activated.
        owner.SetActive(false);
        GameFSM game = owner.AddComponent<GameFSM>();
        game.writeMode = _writeMode;
        game.gamePWD = "test password";
        GameFSM.Instance = game;
        owner.SetActive(true);

        SaveGameManager saver = new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        new GameObject("TimeManager").AddComponent<TimeManager>();
        new GameObject("GFFResourcesManager").AddComponent<GFFResourcesManager>();
        new GameObject("OrbManager").AddComponent<OrbManager>();
        // The saver is initialized and activated with the same mode the test later loads with.
        saver.Initialize(_writeMode);
        saver.Activate();
        return saver;
    }

    // What the local boot (LocalInitState) does: load the saves, then give the task data a start.
    static void Load(ConversionMode _mode)
    {
        GameFSM.Instance.LoadAll(_mode, true);
        // When LoadAll leaves TaskSaveGame null, an empty OnlineTaskManagerData takes its place,
        // as the local boot gives it.
        if (GameFSM.TaskSaveGame == null)
            GameFSM.TaskSaveGame = new OnlineTaskManagerData();
    }

    static void Save(SaveGameManager _saver, string _playerName, int _stat)
    {
        GameFSM.userSaveGame.user.SetUserName(_playerName);
        GameFSM.gameData.saveGameStats["Test"] = _stat;
        string error = null;
        // Records the text of any exception logged while the save runs; the test fails if there is
        // one.
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) error = text; };
        _saver.ForceLocalSave();
        // A save spans frames: up to 30 frames run until IsSaving clears, and the test fails if it
        // never does.
        Assert.True(EngineLoop.RunFrames(30, () => !_saver.IsSaving));
        Assert.Null(error);
    }

    static void ForgetSaveFiles()
    {
        // Both save files are named after their types; deleting them makes the next load start
        // with no save.
        LocalSaveGame<GameData>.Delete(typeof(GameData).ToString(), false);
        LocalSaveGame<UserLocalData>.Delete(typeof(UserLocalData).ToString(), false);
    }

    [Theory]
    [InlineData(ConversionMode.CompressedAndEncrypted)]
    [InlineData(ConversionMode.Compressed)]
    public void WhatIsSavedLoadsBackInTheSameMode(ConversionMode _mode)
    {
        SaveGameManager saver = BootSaving(_mode);
        ForgetSaveFiles();
        Load(_mode);
        Save(saver, "Crixus", 7);

        // The loaded data is set to null, so the second Load has to read it back from disk.
        GameFSM.gameData = null;
        GameFSM.userSaveGame = null;
        Load(_mode);

        Assert.Equal("Crixus", GameFSM.userSaveGame.user.GetUserName());
        Assert.Equal(7, GameFSM.gameData.saveGameStats["Test"]);
    }

    [Fact]
    public void NoSaveGivesANewUserAndABrokenSaveFallsBackToThePreviousOne()
    {
        SaveGameManager saver = BootSaving(ConversionMode.CompressedAndEncrypted);
        ForgetSaveFiles();

        Load(ConversionMode.CompressedAndEncrypted);
        Assert.NotNull(GameFSM.userSaveGame.user);
        // With no save, a new user has an empty id, the name "Unnamed" and no stats.
        Assert.Equal(string.Empty, GameFSM.userSaveGame.user.GetUserId(false));
        Assert.Equal("Unnamed", GameFSM.userSaveGame.user.GetUserName());
        Assert.Empty(GameFSM.gameData.saveGameStats);

        Save(saver, "first", 1);
        Save(saver, "second", 2);
        // This is the main UserLocalData file for this mode; overwriting it with three bytes makes
        // it unreadable.
        string main = LocalSaveGame<UserLocalData>.GetCompleteAndUniquePath(typeof(UserLocalData).ToString(), ConversionMode.CompressedAndEncrypted, false, false);
        File.WriteAllBytes(main, new byte[] { 1, 2, 3 });

        Load(ConversionMode.CompressedAndEncrypted);
        // The name comes from the first save, "first", but the stat is 2 from the second. The user
        // data falls back to the previous file, while GameData, left untouched, still holds the
        // latest save.
        Assert.Equal("first", GameFSM.userSaveGame.user.GetUserName());
        Assert.Equal(2, GameFSM.gameData.saveGameStats["Test"]);
    }
}
