/// <summary>
/// How a live event's matches are made: a fixed list or generated at random.
/// </summary>
public enum LiveMatchesType
{
    FIXED,
    RANDOM
}
