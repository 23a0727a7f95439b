/// <summary>
/// How a match is fought (one combat, chained combats, rounds...).
/// </summary>
public enum MatchMode
{
    DEFAULT,
    SINGLE,
    CHAINED,
    RANDOM,
    ROUNDS,
    ROUNDS_HORDE,
    ROUNDS_SURVIVAL,
    PVP
}
