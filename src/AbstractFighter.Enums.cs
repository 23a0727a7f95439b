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

    // Success counts of an attack (positive) and of a defence (negative) named in the result tables.
    public enum AttackResults
    {
        NONE = 0,
        ASSAULT = 1,
        ATTACK_AIM = 2,
        CHECK = 3,
        STRIKE = 4,
        SHIELD_RUN = 5
    }

    public enum DefenseResults
    {
        EVADE = -1,
        DISARM_ATTEMPT = -2,
        SHIELD_RUSH = -3,
        AIM = -4,
        REPOSITION = -5
    }

    // Values are the animator's selector integers; 0 lets the animator pick a random front attack.
    public enum ATTACK_ANIMATIONS
    {
        FrontRange1,
        FrontRange2,
        Back,
        Ground,
        Run
    }
}
