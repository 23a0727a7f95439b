/// <summary>
/// Rarity levels; NONE is -1, which makes R1 equal 0 and C1 equal 5.
/// </summary>
public enum Rarity
{
    NONE = -1,
    R1,
    R2,
    R3,
    R4,
    R5,
    C1
}
