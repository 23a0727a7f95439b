// Stand-in for the GameSparks SDK: GameSparksSettings, the SDK's build settings (preview or live server, debug build).
/// <summary>There is no settings asset here: both are off until the game sets them.</summary>
public static class GameSparksSettings
{
    public static bool PreviewBuild { get; set; }

    public static bool DebugBuild { get; set; }
}
