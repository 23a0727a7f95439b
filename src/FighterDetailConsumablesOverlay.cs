/*
 * Lists a fighter's consumables in a scrolling overlay so one can be picked and used. Open shows
 * the overlay, clears old entries when the fighter changes and calls AddItems, which reads the
 * whole consumable inventory and skips boosters. AddItems puts usable items first, then the rest,
 * creating one FighterDetailConsumableSelect per item by cloning defaultItem and placing each
 * under scrollRect. Close destroys every entry, resets the thumbnail counter, hides the overlay
 * and raises onOpenClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailConsumablesOverlay : MonoBehaviour
{
	private void OnEnable()
	{
		closeBtn.OnClickEvent += OnCloseTouch;
	}

	private void OnDisable()
	{
		closeBtn.OnClickEvent -= OnCloseTouch;
	}

	private void OnCloseTouch(GameObject _source)
	{
		Close();
	}

	/// <summary>
	/// Returns false when there is nothing to list, in which case AddItems has already shown an
	/// error and closed the overlay.
	/// </summary>
	public bool Open(CityFighter _fighter, bool changingFighter = false)
	{
		base.gameObject.SetActive(true);

		if (changingFighter)
			RemoveItems();
		
		Initialize();
		scrollRect.localPosition = new Vector3(0,0,0);

		itemTypeTxt.text = RebornLocalization.Get("SELECT_ITEM");
		itemTypeTxt.ArabicFix();

		return AddItems(_fighter, _fighter.GladiatorStats, _fighter.Data, true);

	}

	public bool AddItems(CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool init = false)
	{
		var allItems = GameFSM.gameData.inventoryConsumable.GetAllItems(true);

		// Only an opening call (init) checks this; it fails when the inventory is empty or holds
		// nothing but boosters, since boosters are never listed.
		if (init && allItems.Count <= 0 || init && CheckBoostersInAllItemsList(allItems))
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NO_CONSUMABLES_ERROR"), true);
			Close();
			return false;
		}

		List<ConsumableItemData> itemsUsableFirstRow = new List<ConsumableItemData>();
		List<ConsumableItemData> boostersFirst = new List<ConsumableItemData>();
		string canBeUsed = "";

		// boostersFirst collects items whose CanBeUsed check returns an empty string (usable);
		// itemsUsableFirstRow collects items that return a message (not usable).
		foreach (ConsumableItemData item in allItems)
		{
			ConsumableItemPrefab ihdItemPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableItemPrefab>(item.objPath);
			if (ihdItemPrefab.GetConsumableItemDefinition().type != ConsumableType.BOOSTER)
			{
				canBeUsed = ihdItemPrefab.CanBeUsed(_fighter);
				if (string.IsNullOrEmpty(canBeUsed))
					boostersFirst.Add(item);
				else
					itemsUsableFirstRow.Add(item);
			}
		}

		// The template is switched on while cloning so the instantiated copies come out active,
		// then switched off again after the last InsertItem.
		defaultItem.gameObject.SetActive(true);

		// first add Items that are usable
		foreach (ConsumableItemData item in boostersFirst)
		{
			InsertItem(item, _fighter, _fighterStats, _fighterData, true);
		}

		// sort by type, level and rarity
		itemsList.Sort((x, y) => x.Type == y.Type ? (x.LootMetaLevel.Equals(y.LootMetaLevel) ? x.Rarity - y.Rarity : x.LootMetaLevel - y.LootMetaLevel) : x.Type - y.Type);

		// add remaining items
		foreach (ConsumableItemData item in itemsUsableFirstRow)
		{
			// These are added after the sort, so unusable entries keep inventory order below the
			// sorted usable ones. The sort is ascending by Type, then LootMetaLevel, then Rarity:
			// Type 1 comes before Type 2, and with equal type and level, Rarity 1 comes before
			// Rarity 3.
			InsertItem(item, _fighter, _fighterStats, _fighterData, false);
		}

		// hide default item
		defaultItem.gameObject.SetActive(false);

		for (int i = 0; i < itemsList.Count; i++)
		{
			var gs = itemsList[i];
			// Passing false keeps each entry's local layout values when it moves under the scroll
			// content.
			gs.transform.SetParent(scrollRect, false);
		}

		return true;
	}

	private void Initialize()
	{
		if (tr != null)
			return;

		tr = transform as RectTransform;
	}

	/// <summary>
	/// Calling this on an already hidden overlay does nothing, so onOpenClose fires once per close.
	/// </summary>
	public void Close()
	{
		if (!gameObject.activeSelf)
			return;

		RemoveItems();
		Initialize();
		gameObject.SetActive(false);

		if (onOpenClose != null)
		{
			onOpenClose();
		}
	}

	private void InsertItem(ConsumableItemData _item, CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool isEquipable)
	{
		FighterDetailConsumableSelect gs = Instantiate(defaultItem);
		gs.gameObject.name = _item.objPath;
		gs.Initialize(_item, _fighter, _fighterStats, _fighterData, isEquipable);
		gs.icon.enabled = false;
		gs.icon.enabled = true;

		// Only the first thumbnailsToShowOnOpen entries have their icons shown straight away. The
		// counter is reset when the items are removed.
		if ((cont < thumbnailsToShowOnOpen))
		{
			cont++;

			if (gs.icon.enabled)
				gs.ShowIcon();
		}

		itemsList.Add(gs);
	}

	private void RemoveItems()
	{
		foreach (FighterDetailConsumableSelect gs in itemsList)
		{
			gs.Close();
			Destroy(gs.gameObject);
		}

		itemsList = new List<FighterDetailConsumableSelect>();
		cont = 0;
	}

	/// <summary>
	/// Returns true for an empty list as well, because no entry can clear the flag.
	/// </summary>
	private bool CheckBoostersInAllItemsList(List<ConsumableItemData> allItems)
	{
		bool allBoosters = true;

		foreach (ConsumableItemData item in allItems)
		{
			ConsumableItemPrefab prefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
			if (prefab.GetConsumableItemDefinition().type != ConsumableType.BOOSTER)
				allBoosters = false;
		}

		return allBoosters;
	}
}
