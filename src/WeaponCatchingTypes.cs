/// <summary>
/// Three options, valued 0, 1 and 2 by C#'s default numbering in declaration order.
/// </summary>
public enum WeaponCatchingTypes
{
    NO_WEAPONS,
    RIGHT_ONLY,
    LEFT_ONLY
}
