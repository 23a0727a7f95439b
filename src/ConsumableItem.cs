/*
 * Builds a consumable item from a prefab path, either creating fresh item data for that path or
 * taking existing data and resolving the prefab from its stored path.
 */
using UnityEngine;

public class ConsumableItem : CodeItem<ConsumableItemData, ConsumableItemPrefab>
{
	public override void Initialize(string _objPath)
    {
        this.itemPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_objPath);
        this.itemData = new ConsumableItemData(_objPath);
    }
	public override void Initialize(ConsumableItemData _itemData)
	{
        	this.itemPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_itemData.objPath);
        	this.itemData = _itemData;
	}

}
