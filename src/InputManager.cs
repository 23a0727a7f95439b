using System.Collections.Generic;

/// <summary>
/// Keeps the paths of the UI layers that input blocking must leave alone.
/// </summary>
public static class InputManager
{
    private static readonly HashSet<string> unblockedPaths = new HashSet<string>();

    public static void KeepPathInUnblockedLayer(string _path)
    {
        unblockedPaths.Add(_path);
    }
}
