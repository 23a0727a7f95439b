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
        if (Directory.Exists(Folder))
            Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
        EngineLoop.PersistentDataPath = Folder;
        NextStart();
    }

    /// <summary>As the program starting again on the same persistent data: the engine and the saves it had loaded are forgotten.</summary>
    public static void NextStart()
    {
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
}
