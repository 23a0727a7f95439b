/*
 * Saved data for a consumable item, adding nothing to GenericItemData.
 */
using System;

[Serializable]
public class ConsumableItemData : GenericItemData
{
	public ConsumableItemData()
	{
	}

	public ConsumableItemData(string _objPath)
		: base(_objPath)
	{
	}
}
