/// <summary>
/// Lists attack kinds; ALL comes first, so its value is 0.
/// </summary>
public enum AttackTypes
{
    ALL,
    NORMAL,
    BACK,
    COUNTER,
    SKILL,
    SKILLBACK,
    BLOCK,
    DODGE,
    TRAP,
    WALL,
    CLIFF,
    DAMAGE_CONDITION,
    MELEE
}
