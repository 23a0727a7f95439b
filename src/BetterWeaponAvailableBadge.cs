/*
 * Shows the badge only if some armory item that the fighter can equip, optionally limited to one
 * slot, would improve the fighter's equipment.
 */
using UnityEngine;

public class BetterWeaponAvailableBadge : MonoBehaviour
{
	public void Initialize( FighterData _fighter, FighterStats _fighterStats, SlotType _slot = SlotType.Generic )
	{
		bool hasBetterItem = false;
		var allItems = GameFSM.gameData.armory.GetAllItems(false);
		// The loop stops at the first better item. The Generic slot turns off the slot filter.
		for ( int i = 0; !hasBetterItem && i < allItems.Count; ++i )
		{
			var item = allItems[i];
			var itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
			if ( _fighter.CanEquip( itemPrefab) )
			{
				if (_slot != SlotType.Generic && itemPrefab.equipmentInfo.slotType != _slot)
				{
					continue;
				}

				// A positive comparison result means the item is an improvement.
				bool isBetter =  FighterManager.Instance.IsFighterBetterEquipped( _fighter, _fighterStats, itemPrefab.equipmentInfo, item ) > 0;
				if ( isBetter )
				{
					hasBetterItem = true;
					break;
				}
			}
		}

		if ( hasBetterItem )
			gameObject.SetActive( true );
		else
			gameObject.SetActive( false );
	}
}
