using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Engine
{
    /// <summary>Forgets every object, scene and timer, and points the persistent data at a new empty folder.</summary>
    public static void Fresh()
    {
        EngineLoop.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        EngineLoop.PersistentDataPath = dir;
    }
}
