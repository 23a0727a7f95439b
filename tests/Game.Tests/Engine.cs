using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Engine
{
    // The game fixes its save folder when it first saves or loads (LocalSaveGame), once a run of the program:
    // the tests share one folder, emptied for each.
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());

    // The game's static fields as the program starts (flags, timers, instances, events' listeners): each start finds
    // them so again, as a new process does (a test that stopped with the input disabled left the next without touches).
    static readonly Dictionary<FieldInfo, object> StartValues = new[] { typeof(GameFSM), typeof(GameSparks.Core.GS), typeof(UnbiasedTime) }
        .SelectMany(type => type.Assembly.GetTypes())
        .Where(type => !type.ContainsGenericParameters)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .ToDictionary(field => field, field => field.GetValue(null));

    // The game's static collections that are empty as the program starts (the windows opened, the paths the input
    // lets through...): each start finds them empty again.
    static readonly FieldInfo[] StartEmpty = typeof(GameFSM).Assembly.GetTypes()
        .Where(type => !type.ContainsGenericParameters)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(field => !field.IsLiteral && field.GetValue(null) is System.Collections.IEnumerable && Clear(field) != null
            && !((System.Collections.IEnumerable)field.GetValue(null)).GetEnumerator().MoveNext())
        .ToArray();

    static MethodInfo Clear(FieldInfo _field)
    {
        object collection = _field.GetValue(null);
        return collection == null || collection is string ? null : collection.GetType().GetMethod("Clear", Type.EmptyTypes);
    }

    /// <summary>Sets a serialized field as the scene or asset holds it.</summary>
    public static void Set(object _target, string _field, object _value)
    {
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(_target, _value);
    }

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
        foreach (KeyValuePair<FieldInfo, object> start in StartValues)
            start.Key.SetValue(null, start.Value);
        foreach (FieldInfo empty in StartEmpty)
            Clear(empty)?.Invoke(empty.GetValue(null), null);
        // The same draws each start, whichever tests ran before.
        UnityEngine.Random.InitState(1);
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
