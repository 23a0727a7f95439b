/// <summary>
/// Eleven equipable kinds; NONE comes first, so it is the default value 0.
/// </summary>
public enum EquipableType
{
    NONE,
    ONEHAND,
    TWOHANDS,
    SPEAR,
    DUAL,
    SHIELD,
    HELMET,
    UTIL1,
    UTIL2,
    SCRAP,
    FORGEWILDCARD
}
