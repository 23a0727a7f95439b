/*
 * Shows a storehouse's consumable inventory as a grid of slot objects built from a filled template
 * and an empty prefab. Open(Building) caches the building, its Storehouse component and the
 * highest level capacity, then defers to the base window. LoadGrid fills category 0 with stored
 * plus overflow items, padded with empty or level-locked slots, and category 1 with recover items
 * plus four empty slots. Both categories are sorted boosters first, then by rarity. While the
 * window is enabled, slot and booster events patch the grid in place, refresh the capacity label
 * and save the game. Closing the window clears the pending recover items.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFStorehouseWindow : GFFGridWindow
{
	#region Vars
	#region Const

	#endregion
	#region Static or with default value

	#endregion
	#region Public

	public delegate void VoidDelegate();

	/// <summary>
	/// Raised at the end of Open(Building), after the base window has opened, and only when
	/// something is subscribed.
	/// </summary>
	public event VoidDelegate OnStorehouseWindowOpen;

	#endregion
	#region Inspector

	#endregion
	#region Protected

	#endregion
	#region Private

	#endregion
	#endregion

	#region Methods
	#region Public
	public void Init()
	{
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Subscriptions to the static slot events and booster events exist only while the window is
	/// enabled, so a hidden window never reacts to them.
	/// </summary>
	protected override void OnEnable()
	{
		BindEvents();
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		UnBindEvents();
		base.OnDisable();
	}

	protected void BindEvents()
	{
		BoosterManager.OnBoosterActive += BoosterManager_OnBoosterActive;
		GFFConsumableStorehouseSlotBase.OnConsumableSold += GFFConsumableStorehouseSlotBase_OnConsumableSold;
		GFFConsumableStorehouseSlotBase.OnConsumableRecovered += GFFConsumableStorehouseSlotBase_OnConsumableRecovered;
		GFFConsumableStorehouseSlotBase.OnBoosterConflictSelected += OpenConflictWindow;
	}

	protected void UnBindEvents()
	{
		GFFConsumableStorehouseSlotBase.OnBoosterConflictSelected -= OpenConflictWindow;
		GFFConsumableStorehouseSlotBase.OnConsumableSold -= GFFConsumableStorehouseSlotBase_OnConsumableSold;
		GFFConsumableStorehouseSlotBase.OnConsumableRecovered -= GFFConsumableStorehouseSlotBase_OnConsumableRecovered;
		BoosterManager.OnBoosterActive -= BoosterManager_OnBoosterActive;
	}

	/// <summary>
	/// Reuses the building cached by an earlier Open(Building), so that overload must have run once
	/// first.
	/// </summary>
	public override void Open()
	{
		Open(myBuilding);
	}

	/// <summary>
	/// Category 0 is stored items and category 1 is recover items; any other value leaves items
	/// null, which the sort turns into an empty grid.
	/// </summary>
	public override void LoadGrid(int _category)
	{
		CleanGrid();

		List<ConsumableItemData> items = null;
		var totalCap = 0;
		var itemsToPaint = 0;
		var recoverItem = false;

		switch (_category)
		{
			case 0:
				items = GameFSM.gameData.inventoryConsumable.GetAllItems();
				// totalCap counts only regular items taken before overflow is appended, so padding
				// starts at that index: with 5 regular, 2 overflow and lastLevelIdx 20, 7 filled
				// slots are made and i runs 5 to 19.
				totalCap = items.Count;
				items.AddRange(GameFSM.gameData.inventoryConsumable.GetAllOverflowItems());
				itemsToPaint = lastLevelIdx;
				break;
			case 1:
				items = GameFSM.gameData.inventoryConsumable.GetAllRecoverItems();
				totalCap = items.Count;
				// The recover view is padded with exactly four empty slots after its items.
				itemsToPaint = items.Count + 4;
				recoverItem = true;
				break;
		}

		RefreshCapacityText();

		items = GetListTypeSort(items);

		// The template is active only while cloning, so clones start active and the template stays
		// hidden in the grid.
		filledTemplate.gameObject.SetActive(true);
		var j = 0;
		foreach (var consumable in items)
		{
			var slot = Instantiate(filledTemplate);
			slot.transform.SetParent(gridTransform, false);
			slot.Initialize(consumable, recoverItem);
			// Only the first itemsToShowThumbnailInOpen slots show their icon at once; later ones
			// rely on the auto-hide refresh below.
			if (j < itemsToShowThumbnailInOpen)
			{
				slot.ShowIcon();
				j++;
			}
			slots.Add(slot);
		}
		// Both buttons are visible only while recover items exist.
		buttons[0].gameObject.SetActive(GameFSM.gameData.inventoryConsumable.recoverItems.Count > 0);
		buttons[1].gameObject.SetActive(GameFSM.gameData.inventoryConsumable.recoverItems.Count > 0);
		RefreshItemsThumbnails();
		ResetScrollRect();
		filledTemplate.gameObject.SetActive(false);

		// Add empty slots until complete the atlas
		if (_category == 1)
		{
			for (var i = totalCap; i < itemsToPaint; i++)
			{
				var e = Instantiate(emptyPrefab);
				e.transform.SetParent(gridTransform, false);
				e.Initialize(false, string.Empty);
				slots.Add(e);
			}
		}
		else
		{
			var levelIdx = myBuilding.GetLevel();
			for (var i = totalCap; i < itemsToPaint; i++)
			{
				var e = Instantiate(emptyPrefab);
				e.transform.SetParent(gridTransform, false);
				if (_category == 0)
				{
					// levelIdx only grows across iterations, stepping up until slot index i fits
					// that level's total capacity, which must eventually exceed i. With current
					// level 2, level 2 capacity 10 and level 3 capacity 15, slot 12 gets levelIdx
					// 3, so it is locked and labelled with level 3.
					while (i >= storeHouse.GetLevelTotalCapacity(levelIdx))
					{
						levelIdx++;
					}
				}
				e.Initialize(_category == 0 && levelIdx > myBuilding.GetLevel(), RebornLocalization.Get("UNLOCKED_AT") + " " + levelIdx);
				slots.Add(e);
			}
		}
	}

	/// <summary>
	/// Slots are removed from the front until the list is empty; for filled slots the icon is
	/// removed before the object is destroyed.
	/// </summary>
	public override void CleanGrid()
	{
		while (slots.Count > 0)
		{
			if (slots[0].GetType() == typeof(GFFConsumableStorehouseSlotBase))
			{
				((GFFConsumableStorehouseSlotBase)slots[0]).icon.Remove(false);
			}
			Destroy(slots[0].gameObject);
			slots.RemoveAt(0);
		}
	}

	/// <summary>
	/// Once the last recover item is gone, the grid is rebuilt as the stored-items view.
	/// </summary>
	protected void GFFConsumableStorehouseSlotBase_OnConsumableRecovered(GFFSlotUI _recovered)
	{
		RefreshCapacityText();
		if (GameFSM.gameData.inventoryConsumable.recoverItems.Count <= 0)
		{
			LoadGrid(0);
		}
		else
		{
			RefreshItemsThumbnails();
			ResetScrollRect();
		}
		SaveGameManager.Instance.SaveGame();
	}

	protected void GFFConsumableStorehouseSlotBase_OnConsumableSold(GFFSlotUI _sold)
	{
		// Counts overflow too, so an empty slot is added only while total stored items stay under
		// the current level's item capacity.
		var c = GameFSM.gameData.inventoryConsumable.GetAllItems().Count + GameFSM.gameData.inventoryConsumable.GetAllOverflowItems().Count;
		if (c < storeHouse.GetItemCapacity(myBuilding.GetLevel()))
		{
			var s = Instantiate(emptyPrefab);
			s.transform.SetParent(gridTransform, false);
			foreach (var slot in slots)
			{
				if (slot.GetType() != typeof(GFFEmptySlot))
				{
					continue;
				}
				// The new empty slot takes the place of the first existing empty slot in both
				// hierarchy and list, keeping empties after filled slots.
				s.transform.SetSiblingIndex(slot.transform.GetSiblingIndex());
				s.Initialize(false, string.Empty);
				slots.Insert(slots.IndexOf(slot), s);
				break;
			}
		}
		// The sold slot is only removed from the list here, not destroyed.
		slots.Remove(_sold);
		RefreshItemsThumbnails();
		RefreshCapacityText();
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition;
		if (GameFSM.gameData.inventoryConsumable.recoverItems.Count != 0)
		{
			buttons[0].gameObject.SetActive(true);
			buttons[1].gameObject.SetActive(true);
		}
		SaveGameManager.Instance.SaveGame();
	}

	protected void BoosterManager_OnBoosterActive(BoosterType obj)
	{
		RefreshCapacityText();
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// Recover items are cleared after the base close, so reopening starts without them.
		GameFSM.gameData.ClearConsumableRecoverItems();
	}

	public virtual void Open(Building _building)
	{
		CleanGrid();
		EventTracker.Instance.UIInteraction("View", name, "Window");
		scrollRect.localPosition = new Vector3(0f, 0f, 0f);
		myBuilding = _building;
		storeHouse = myBuilding.GetComponent<Storehouse>();
		lastLevelIdx = 0;
		slots = new List<GFFSlotUI>();

		// lastLevelIdx sets how many slots category 0 pads up to.
		lastLevelIdx = storeHouse.GetMaxLevelCapacity();
		if (storehouseLevel != null)
		{
			storehouseLevel.text = RebornLocalization.Get("_LEVEL") + " " + myBuilding.GetLevel();
			storehouseLevel.ArabicFix();
		}
		base.Open();
		if (OnStorehouseWindowOpen != null)
		{
			OnStorehouseWindowOpen();
		}
	}

	/// <summary>
	/// Returns boosters followed by other items, each group rarity-sorted; items with no prefab
	/// data are dropped, and null or empty input returns an empty list.
	/// </summary>
	protected List<ConsumableItemData> GetListTypeSort(List<ConsumableItemData> _list)
	{
		var listSort = new List<ConsumableItemData>();
		var listSortBooster = new List<ConsumableItemData>();
		var listSortItem = new List<ConsumableItemData>();

		if (_list != null && _list.Count > 0)
		{
			foreach (var i in _list)
			{
				var itemPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(i.objPath);
				if (itemPrefab != null)
				{
					if (itemPrefab.GetConsumableItemDefinition().type == ConsumableType.BOOSTER)
					{
						listSortBooster.Add(i);
					}
					else
					{
						listSortItem.Add(i);
					}
				}
			}

			listSortBooster = GetListRaritySort(listSortBooster);
			listSortItem = GetListRaritySort(listSortItem);

			listSort = listSortBooster.Concat(listSortItem).ToList();
		}

		return listSort;
	}

	/// <summary>
	/// Reorders the given list in place by pairwise swaps and returns that same list. Order is
	/// rarity descending; on equal rarity, boosters go by duration descending then value
	/// descending, other items by value ascending. Pairs where either prefab data is missing are
	/// left as they are.
	/// </summary>
	protected List<ConsumableItemData> GetListRaritySort(List<ConsumableItemData> _list)
	{
		var listSort = new List<ConsumableItemData>();

		listSort = _list;

		for (var i = 0; i < listSort.Count; i++)
		{
			for (var j = i + 1; j < listSort.Count; j++)
			{
				var itemData1 = listSort[i];
				var itemData2 = listSort[j];

				var itemPrefab1 = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(itemData1.objPath);
				var itemPrefab2 = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(itemData2.objPath);

				if (itemPrefab1 == null || itemPrefab2 == null)
				{
					continue;
				}

				if (itemPrefab2.GetConsumableItemDefinition().rarity > itemPrefab1.GetConsumableItemDefinition().rarity)
				{
					var aux = itemData1;

					listSort[i] = listSort[j];
					listSort[j] = aux;
				}
				else if (itemPrefab2.GetConsumableItemDefinition().rarity == itemPrefab1.GetConsumableItemDefinition().rarity)
				{
					if (itemPrefab1.GetConsumableItemDefinition().type == ConsumableType.BOOSTER)
					{
						var boosterPrefab1 = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(itemPrefab1.infoPrefabPath);
						var boosterPrefab2 = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(itemPrefab2.infoPrefabPath);
						if (boosterPrefab2.consumableDef.duration > boosterPrefab1.consumableDef.duration)
						{
							var aux = itemData1;

							listSort[i] = listSort[j];
							listSort[j] = aux;
						}
						else if (boosterPrefab2.consumableDef.duration == boosterPrefab1.consumableDef.duration && boosterPrefab2.consumableDef.value > boosterPrefab1.consumableDef.value)
						{
							var aux = itemData1;

							listSort[i] = listSort[j];
							listSort[j] = aux;
						}
					}
					else
					{
						if (itemPrefab2.GetConsumableItemDefinition().value < itemPrefab1.GetConsumableItemDefinition().value)
						{
							var aux = itemData1;

							listSort[i] = listSort[j];
							listSort[j] = aux;
						}
					}
				}
			}
		}

		return listSort;
	}
	
	/// <summary>
	/// Forces each filled slot's icon auto-hide to re-evaluate visibility after the grid or scroll
	/// position changes.
	/// </summary>
	protected void RefreshItemsThumbnails()
	{
		for (int i = 0; i < slots.Count; i++)
		{
			if (slots[i].gameObject.GetComponent<GFFConsumableStorehouseSlotBase>() != null)
			{
				slots[i].gameObject.GetComponent<GFFConsumableStorehouseSlotBase>().icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
			}
		}
	}
	
	protected void ResetScrollRect()
	{
		// 1 is the top of a vertical ScrollRect.
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
	}

	protected void RefreshCapacityText()
	{
		// Overflow items count toward the stored total, so it can exceed totalSlots, which turns
		// the label red.
		var itemsStored = GameFSM.gameData.inventoryConsumable.GetAllItems().Count + GameFSM.gameData.inventoryConsumable.GetAllOverflowItems().Count;
		var totalSlots = storeHouse.GetLevelTotalCapacity(myBuilding.GetLevel());
		capacity.text = string.Format("{0} {1}/{2}", RebornLocalization.Get(capacity.GetComponent<CustomLocalization>().key), itemsStored, totalSlots);
		capacity.ArabicFix();
		if (itemsStored > totalSlots)
		{
			capacity.color = Color.red;
		}
		else
		{
			capacity.color = Color.white;
		}
	}
	
	protected void OpenConflictWindow(ConsumableBoosterPrefab booster)
	{
		// The conflict window is activated before Open so it runs on an active object.
		boosterConflictWindow.gameObject.SetActive(true);
		boosterConflictWindow.Open(booster);
	}
	#endregion
	#region Protected
	#endregion
	#region Private
	#endregion
	#endregion
}
