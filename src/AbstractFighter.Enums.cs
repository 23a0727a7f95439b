public abstract partial class AbstractFighter
{
    // Values are the animator's selector integers.
    public enum HIT_ANIMATIONS
    {
        Front,
        Back,
        Pushed,
        Pulled,
        Hit_Trap,
        Ground
    }

    public enum DIE_ANIMATIONS
    {
        Front,
        Back,
        Pushed,
        Ground,
        Cliff
    }

    public enum MEMORABLE_DEATHS
    {
        None,
        Execution
    }

    public enum AnimationSelectionParameters
    {
        HIT,
        HIT_MOVE_THROUGH
    }
}
