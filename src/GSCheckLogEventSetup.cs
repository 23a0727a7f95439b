/// <summary>
/// Keys of a log event response's JSON body.
/// </summary>
public static class GSCheckLogEventSetup
{
    /// <summary>
    /// The script data a server event returns.
    /// </summary>
    public const string logEventScriptData = "scriptData";
}
