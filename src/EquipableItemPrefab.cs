/*
 * A prefab asset for equipable items; CopyInfo swaps in a merged definition, and the getters read
 * from that definition.
 */
using System;
using UnityEngine;


[Serializable]
public partial class EquipableItemPrefab : GenericItemPrefab
{
    public EquipableItemDefinition equipmentInfo;

    public override void CopyInfo(GenericItemDefinition _info)
    {
        // The cast throws InvalidCastException for any other definition type.
        equipmentInfo = (EquipableItemDefinition)_info;
    }

    public override GenericItemDefinition GetItemDefinition()
    {
        return equipmentInfo;
    }

    public override Rarity GetRarity()
    {
        return equipmentInfo.rarity;
    }
}
