/// <summary>
/// A set of consumable kinds in which each value is its own bit, so kinds combine: HEALING | XP
/// gives 5.
/// </summary>
[System.Flags]
public enum ConsumableType
{
    HEALING = 1,
    TRAINING = 2,
    XP = 4,
    BOOSTER = 8
}
