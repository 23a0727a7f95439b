using System;

/// <summary>
/// Filters of loot entries by the kind of weapon on the entry's item prefab, used when a
/// generated fighter is given weapons that suit its class.
/// </summary>
public static class GladiatorSetup
{
    public static readonly Predicate<GenericLootInfo> ALLWAYS_TRUE = _entry => true;
    public static readonly Predicate<GenericLootInfo> IS_ONE_HANDED = _entry => IsOfType(_entry, EquipableType.ONEHAND);
    public static readonly Predicate<GenericLootInfo> IS_TWO_HANDED = _entry => IsOfType(_entry, EquipableType.TWOHANDS);
    public static readonly Predicate<GenericLootInfo> IS_SPEAR = _entry => IsOfType(_entry, EquipableType.SPEAR);
    public static readonly Predicate<GenericLootInfo> IS_SHIELD = _entry => IsOfType(_entry, EquipableType.SHIELD);

    private static bool IsOfType(GenericLootInfo _entry, EquipableType _type)
    {
        EquipableItemPrefab item = _entry.GetComponent<EquipableItemPrefab>();
        return item != null && item.equipmentInfo.type == _type;
    }
}
