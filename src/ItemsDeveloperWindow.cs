/*
 * Opens a picker that lists items for one fighter slot. Open clones one row per item and wires
 * each row's select and add-to-armory buttons. It then attaches equip, unequip and close handlers
 * that capture the fighter and slot passed in. Close removes those handlers, cleans and destroys
 * every created row, hides the window and unloads unused assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public partial class ItemsDeveloperWindow : MonoBehaviour {
	
	[Header("Prefab prefab to instantiate on screen.")]
	public ItemDeveloperInfo itemInfoTemplate;
	
	public Button closeButton;
	public Button equipButton;
	public Button unequipButton;

	public EquipableItemPrefab selectedItem;

	//--------------------------------------------------------------

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Open(FighterData _fighter, SlotType _slot, IList<EquipableItemPrefab> _items)
	{
		gameObject.SetActive(true);
		
		// The template is active only while cloning so the copies start active; it is hidden again
		// after the loop.
		itemInfoTemplate.gameObject.SetActive(true);

		foreach (EquipableItemPrefab itemIt in _items) {
			
			ItemDeveloperInfo newItemRow = Instantiate(itemInfoTemplate);
			
			newItemRow.transform.SetParent(itemInfoTemplate.transform.parent, false);
			newItemRow.Initialize(itemIt);
			newItemRow.name = itemIt.name;

			// Each closure captures its own row and item, so pressing a row selects that row's
			// item.
			newItemRow.selectItemButton.onClick.AddListener(() =>
			{
				newItemRow.Select();
				selectedItem = itemIt;
			});

			newItemRow.addItemToArmory.onClick.AddListener(()=> {
				GameFSM.gameData.armory.AddItem(new EquipableItemData(itemIt.infoPrefabPath), true);
			});

			// Kept so that Close can clean and destroy every row later.
			createdItems.Add(newItemRow);
		}
		itemInfoTemplate.gameObject.SetActive(false);

		// If no row was selected, selectedItem is null and the press does nothing, or it is left
		// over from earlier use; the slot's current item is removed before the new one is added.
		equipButton.onClick.AddListener(()=> {
			if (selectedItem == null)
			{
				return;
			}
			EquipableItemData item = _fighter.GetItem(_slot);
			if (item != null)
			{
				_fighter.RemoveItem(item);
			}

			_fighter.AddItem(new EquipableItemData(selectedItem.infoPrefabPath), _slot, false);
			Close();

			FighterDeveloperWindow.Reset();
		});

		closeButton.onClick.AddListener(()=> {
			Close();
		});

		// Empties the slot if it holds anything, then closes and resets the fighter window, the
		// same as equip does after its swap.
		unequipButton.onClick.AddListener(()=> {
			EquipableItemData item = _fighter.GetItem(_slot);
			if (item != null)
			{
				_fighter.RemoveItem(item);
			}
			Close();

			FighterDeveloperWindow.Reset();
		});
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Close()
	{
		// Open adds new handlers on every call. Removing them here stops one press from also
		// running handlers from an earlier open with an older fighter or slot.
		equipButton.onClick.RemoveAllListeners();

		closeButton.onClick.RemoveAllListeners();
		unequipButton.onClick.RemoveAllListeners();

		foreach(ItemDeveloperInfo item in createdItems)
		{
			// Clean stops each row's thumbnail load before its object is destroyed.
			item.Clean();
			Destroy(item.gameObject);
		}
		createdItems.Clear();
		
		gameObject.SetActive(false);

		// Runs after the rows and their thumbnails are destroyed, so their assets can be released.
		Resources.UnloadUnusedAssets();
	}
}
