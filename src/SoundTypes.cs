/// <summary>
/// Holder of the sound ids that a component can name instead of a clip.
/// </summary>
public static class SoundTypes
{
    public enum SoundType
    {
        SFX_TRAP_ENABLED,
        SFX_TRAP_DISABLED
    }
}
