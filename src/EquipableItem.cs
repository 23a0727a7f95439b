/*
 * An equipable item component: both Initialize overloads resolve the prefab through the equipable
 * item manager, and a static helper prices an item for selling.
 */
using UnityEngine;

public class EquipableItem : CodeItem<EquipableItemData, EquipableItemPrefab>
{
    public override void Initialize(string _objPath)
    {
        itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_objPath);

        itemData = new EquipableItemData(_objPath);
    }

    public override void Initialize(EquipableItemData _itemData)
    {
        itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_itemData.objPath);

        itemData = _itemData;
    }

    #region GENERIC
    public static int GetItemSellValue(EquipableItemData _itemData, EquipableItemPrefab _itemSO)
    {
        ForgeWeaponSO weaponSO = GFFEquipableItemManager.Instance.GetWeaponScriptable();

        if (weaponSO != null)
        {
            float multiplier = weaponSO.GetSellPriceMultiplier(_itemData.GetForgeLevel(true));

            // The cast truncates toward zero, so a sellPrice of 99 with a multiplier of 1.5 gives
            // 148.5, returned as 148.
            return (int)(_itemSO.equipmentInfo.sellPrice * multiplier);
        }

        // Without the weapon scriptable, every item sells for 0.
        return 0;
    }
    #endregion
}
