using UnityEngine;

/// <summary>
/// The game's debug log: messages go to the engine's log.
/// </summary>
public static class GFFLogHelper
{
    public static void Log(string _message)
    {
        Debug.Log(_message);
    }
}
