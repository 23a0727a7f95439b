/// <summary>
/// Fighter quantities a class restriction gets when the match does not configure one:
/// Ignore when the match restricts other classes but not this one (the class is left out),
/// DEFAULT for the hero when the match restricts nothing (one hero), ALL_DEFAULT for any class
/// with no restriction of its own (no cap of its own).
/// </summary>
public static class FightConstraintsTypes
{
    public const int Ignore = 0;
    public const int DEFAULT = 1;
    public const int ALL_DEFAULT = int.MaxValue;
}
