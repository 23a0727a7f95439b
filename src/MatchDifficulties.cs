/// <summary>
/// Difficulty of a match. NORMAL, HARD and EPIC come first and in a row: difficulty 0 is the one open
/// with no result, arrays per difficulty are indexed by its value, a mission's stars (up to HERO) are
/// read as a difficulty, and the challenge unlock reads the wins of the difficulty right below.
/// </summary>
public enum MatchDifficulties
{
    NORMAL,
    HARD,
    EPIC,
    HERO,
    VERY_EPIC,
    REGULAR,
    NONE
}
