/*
 * A slot of a given type holding one item data entry, which is empty when null.
 */
using System;

[Serializable]
public class ItemSlot<T> where T : GenericItemData
{
	public SlotType type;

	public T itemData;

	public ItemSlot()
	{
	}

	public ItemSlot(SlotType _type, T _itemData = null)
	{
		type = _type;
		itemData = _itemData;
	}
}
