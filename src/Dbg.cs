using UnityEngine;

/// <summary>
/// Debug log shorthand.
/// </summary>
public static class Dbg
{
    public static void LogError(object _message)
    {
        Debug.LogError(_message);
    }
}
