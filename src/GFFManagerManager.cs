using UnityEngine;

/// <summary>
/// The game's error log for its managers: errors go to the engine's error log.
/// </summary>
public static class GFFManagerManager
{
    public static void Debug_LogError(string _message)
    {
        Debug.LogError(_message);
    }
}
