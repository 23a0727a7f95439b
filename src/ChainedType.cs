/// <summary>
/// Mode of a chained match.
/// </summary>
public enum ChainedType
{
    CHAINED,
    SURVIVAL,
    HORDE,
    SEASON,
    BRANCHING
}
