/// <summary>
/// Names nine kinds of fighter, ending with ALL; with no assigned values the members take 0 through
/// 8 in order, so inserting or reordering members shifts those numbers.
/// </summary>
public enum FighterTypes
{
    SWORD_SHIELD,
    DUAL_WEAPON,
    TWO_HANDED,
    SPEAR,
    HERO,
    ONE_HANDED,
    GLADIATOR,
    GENERIC_MELEE,
    ALL
}
