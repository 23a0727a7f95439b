/// <summary>
/// Seven slot kinds: none, right and left weapon, head, generic and two utility.
/// </summary>
public enum SlotType
{
    None,
    RightWeapon,
    LeftWeapon,
    Head,
    Generic,
    Utility1,
    Utility2
}
