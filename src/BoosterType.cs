/// <summary>
/// Lists booster kinds; HEALTH is an alias that shares HEALING's value, 0.
/// </summary>
public enum BoosterType
{
    HEALING,
    TRAINING,
    XP,
    HEALTH = HEALING
}
