using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Engine
{
    // The game fixes its save folder when it first saves or loads (LocalSaveGame), once a run of the program:
    // the tests share one folder, emptied for each.
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());

    /// <summary>Forgets every object, scene and timer, and empties the persistent data.</summary>
    public static void Fresh()
    {
        Directory.CreateDirectory(Folder);
        EngineLoop.PersistentDataPath = Folder;
        NextStart();
        Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
    }

    /// <summary>
    /// As the program quitting and starting again on the same persistent data: the player quits, its objects are
    /// destroyed (so none stays listening to the game's static events), and the engine and the saves loaded are forgotten.
    /// </summary>
    public static void NextStart()
    {
        Application.Quit();
        // Every object goes, a hidden one too (the map's HUD, kept across scenes), so none stays listening.
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>(true))
            if (root != null && root.parent == null)
                UnityEngine.Object.DestroyImmediate(root.gameObject);
        EngineLoop.Reset();
        foreach (Type saved in new[] { typeof(GameData), typeof(UserLocalData), typeof(OnlineTaskManagerData), typeof(UserAnalyticsData), typeof(MatchResult) })
            typeof(LocalSaveGame<>).MakeGenericType(saved).GetProperty("LoadedSaveGame").SetValue(null, null);
    }

    /// <summary>Makes _call in the next frame, as a button's click does.</summary>
    public static void InAFrame(Action _call)
    {
        GameFSM.Instance.StartCoroutine(Call(_call));
    }

    static System.Collections.IEnumerator Call(Action _call)
    {
        yield return null;
        _call();
    }

    /// <summary>A first start whose player leaves the first combat as its results window does: the game goes on to the city.</summary>
    public static void ToTheCityPastTheFirstCombat()
    {
        Fresh();
        Program.Boot(_ => { });
        InAFrame(() => CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED));
        Assert.True(EngineLoop.RunFrames(300, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.cityState));
    }
}
