/// <summary>
/// Four prefab kinds of a fighter: stats, visual, city and combat.
/// </summary>
public enum FIGHTER_PREFABS
{
    STATS,
    VISUAL,
    CITY,
    COMBAT
}
