/// <summary>
/// Difficulty of a match. NORMAL, HARD and EPIC stay consecutive: the challenge unlock reads the
/// wins of the difficulty right below (value - 1), and a mission's stars are read as a difficulty.
/// </summary>
public enum MatchDifficulties
{
    NONE,
    NORMAL,
    HARD,
    EPIC,
    VERY_EPIC,
    HERO,
    REGULAR
}
