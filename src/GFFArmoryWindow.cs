/*
 * Runs the armory window: opening binds it to a building and its Armory component, resets scroll
 * and button state, then opens the base grid window. LoadGrid rebuilds the `slots` list for either
 * stored items (regular plus overflow) or recoverable items. It reuses filled slots, swaps empty
 * placeholders for filled clones and pads with empty or level-locked placeholders up to a target
 * count. Sell and recover clicks run as coroutines that remove the clicked slot, keep the grid
 * padded, refresh the capacity label, save and refresh thumbnails a frame later. The order of
 * `slots` must stay aligned with the sibling order under `gridTransform`, and `myBuilding` and
 * `armory` must be set by Open(Building) first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GFF armory window. This class controls the armory UI, loading, selling and recovering items.
/// </summary>
public partial class GFFArmoryWindow : GFFGridWindow
{
    public delegate void VoidDelegate();

    /// <summary>
    /// Raised at the very end of Open(Building), after the base open and after volatile items are
    /// cleared.
    /// </summary>
    public event VoidDelegate OnArmoryOpen;

    /// <summary>
    /// Open the window at a given position of the map.
    /// </summary>
    /// <param name="_building">Building you clicked to open the window.</param>
    public virtual void Open (Building _building)
	{
        EventTracker.Instance.UIInteraction("View", this.name, "Window");

        // Moves the scroll view back to its top each time the window opens.
        scrollRect.parent.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;

        myBuilding = _building;
		armory = myBuilding.GetComponent<Armory> ();
		lastLevelIdx = 0;
		// The maximum capacity becomes the slot target for category 0, so the grid also shows
		// locked slots for levels not reached yet.
		lastLevelIdx = armory.GetMaxLevelCapacity ();
		
		// Both category buttons are visible only while there are recover items.
		buttons[0].gameObject.SetActive (GameFSM.gameData.armory.recoverItems.Count > 0);
        buttons[1].gameObject.SetActive (GameFSM.gameData.armory.recoverItems.Count > 0);
		
		if (armoryLevel != null) 
		{ 
			armoryLevel.text = RebornLocalization.Get("_LEVEL") + " " + myBuilding.GetLevel().ToString();
			RebornLocalizationExt.ArabicFix(armoryLevel);
		}

        base.Open();
		
		GFFEquipableItemManager.volatileItems.Clear();

		if (OnArmoryOpen != null)
		{
            OnArmoryOpen();
        }
	}
	
	/// <summary>
	/// Open the window.
	/// </summary>
	public override void Open ()					
	{ 
		// Reuses the building from the last Open(Building) call, so that call must have happened
		// before.
		Open (myBuilding); 
	}
	
	/// <summary>
	/// Close the window.
	/// </summary>
	public override void Close(bool _withAnimation = true)					
	{ 
		base.Close(true);
		GameFSM.gameData.ClearArmoryRecoverItems();
    }
	
	/// <summary>
	/// Load the grid data based on the categories (non or recover).
	/// </summary>
	/// <param name="_category">Category data to load. Use 0 for non recover items and 1 for recover items.</param>
	public override void LoadGrid (int _category)	
	{
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        List <EquipableItemData> itemsDataList = null;
		int slotsTarget = 0;
		int listCount = 0;

		// listCount counts only the first list (regular or recover items), so padding starts after
		// them. Category 1 pads to four slots past the items, e.g. 3 recover items give
		// slotsTarget 7 and empty slots at indices 3 to 6.
		switch (_category) 
		{
			case 0: 
				itemsDataList = GameFSM.gameData.armory.GetAllItems (false);
				listCount = itemsDataList.Count;
				itemsDataList.AddRange (GameFSM.gameData.armory.GetAllOverflowItems());
				slotsTarget = lastLevelIdx;
				break;
			case 1: 
				itemsDataList = GameFSM.gameData.armory.GetAllRecoverItems ();
				listCount = itemsDataList.Count;
				slotsTarget = itemsDataList.Count + 4;
				break;
		}

		RefreshCapacityText();

		// GetListSort reorders the same list in place, highest quality first.
		itemsDataList = GetListSort(itemsDataList);

		// The template is active only while cloning, so clones start active and the template
		// itself stays hidden.
		filledTemplate.gameObject.SetActive (true);

		int itemsCount = itemsDataList.Count;
		int slotsCount = slots.Count;

		GFFSlotArmory armorySlot = null;
		EquipableItemData data = null;
		for (int j = 0; j < itemsCount; j++) 
		{
			// Existing filled slots are reused; an empty placeholder at index j is replaced by a
			// new filled slot at the same sibling index and destroyed.
			if (j < slotsCount)
			{
				if (slots [j].GetType () == typeof (GFFSlotArmory)) 
				{
					armorySlot = (GFFSlotArmory)slots [j];

				} 
				else if (slots [j].GetType () == typeof (GFFEmptySlot)) 
				{
					armorySlot = Instantiate (filledTemplate);
					armorySlot.transform.SetParent (gridTransform, false);
					armorySlot.transform.SetSiblingIndex (j);

					GFFEmptySlot emptySlot = (GFFEmptySlot)slots [j];
					Destroy (emptySlot.gameObject);
					slots [j] = armorySlot;
				}

			} 
			else {
				
				armorySlot = Instantiate (filledTemplate);
				armorySlot.transform.SetParent (gridTransform, false);
				armorySlot.transform.SetSiblingIndex (j);
				slots.Add (armorySlot);

				// Keeps slotsCount equal to slots.Count so the cleanup and padding loops see the
				// grown list.
				slotsCount++;
			}

			if (armorySlot == null)
				continue;
			
			data = itemsDataList [j];

            armorySlot.Initialize(data, this, _category != 0);

            // Only the first itemsToShowThumbnailInOpen items show their icon right away.
            if (j < itemsToShowThumbnailInOpen && armorySlot.icon.enabled)
            {
                armorySlot.ShowIcon();
            }
		}

		// Removes filled slots past the item count; i and slotsCount step back because RemoveAt
		// shifts the later slots down. Empty placeholders stay in place.
		for (int i = itemsCount; i < slotsCount; i++) 
		{
			if (slots [i].GetType () == typeof (GFFSlotArmory)) 
			{
				Destroy (slots [i].gameObject);
				slots.RemoveAt (i);
				i--;
				slotsCount--;
			}
		}

		filledTemplate.gameObject.SetActive (false);

		if (_category == 1)
		{
			// Indices already covered by existing slots are skipped, so only the missing tail up
			// to slotsTarget is added.
			for (int k = listCount; k < slotsTarget; k++)
			{
				if (k < slotsCount)
					continue;

				GFFEmptySlot empty = Instantiate (emptyPrefab);
				empty.transform.SetParent (gridTransform, false);
				empty.Initialize (false, string.Empty);

				slots.Add (empty);
			}
		}
		else
		{
			// slotLvl only grows, since k only grows, so each level is looked up once.
			int slotLvl = myBuilding.GetLevel ();
			for (int k = listCount; k < slotsTarget; k++)
			{
				if (k < slotsCount)
					continue;

				GFFEmptySlot lck = Instantiate (emptyPrefab);
				lck.transform.SetParent (gridTransform, false);

				if (_category == 0)
				{
					// Finds the first level whose total capacity exceeds k. E.g. building level 2
					// with capacity 6 and level 3 with capacity 8: k=6 gives slotLvl 3, a locked
					// slot saying it unlocks at 3.
					while (k >= armory.GetLevelTotalCapacity (slotLvl))
					{
						slotLvl++;
					}
				}

				// The slot is locked only when its level is above the building's; unlocked slots
				// hide the level text in LockStatus.
				lck.Initialize (_category == 0 && slotLvl > myBuilding.GetLevel (), RebornLocalization.Get ("UNLOCKED_AT") + " " + slotLvl);
				
				slots.Add (lck);
			}
		}
	}
	
	/// <summary>
	/// Clean grid elements.
	/// </summary>
	public override void CleanGrid	()
	{
		// Only filled armory slots are reset; empty placeholders are left as they are.
		for (int i = 0; i < slots.Count; i++)
		{
			GFFSlotArmory slot = slots[i] as GFFSlotArmory;

			if (slot != null)
			{
				slot.Reset ();
			}	
		}
	}
	
	/// <summary>
	/// Refresh the text holding the total amount of items in our armory.
	/// </summary>
	void RefreshCapacityText()
	{	
		int itmcount = 0;
        int armoryCap = 0;

        // Overflow items count toward the total. E.g. 12 items against a capacity of 10 show
        // "12/10" in red.
        itmcount = GameFSM.gameData.armory.GetAllItems(false).Count + GameFSM.gameData.armory.GetAllOverflowItems().Count;
        armoryCap = armory.GetLevelTotalCapacity(myBuilding.GetLevel());
		
		capacity.text = string.Format ("{0}{1}/{2}"
			, RebornLocalization.Get (capacity.GetComponent<CustomLocalization> ().key)
			, itmcount
			, armoryCap);

        RebornLocalizationExt.ArabicFix(capacity);
        
		if (itmcount > armoryCap)
        {
            capacity.color = Color.red;
        }
        else
        {
            capacity.color = Color.white;
        }
	}
	
	/// <summary>
	/// Handler of the Sell button.
	/// </summary>
	/// <param name="_sold">Slot clicked.</param>
	public void	OnClickSell										(GFFSlotUI _sold)					
	{
		// The coroutine is started by name, so this string must match the method name.
		StartCoroutine ("OnClickSellCourutine", _sold);
	}

	public IEnumerator	OnClickSellCourutine											(GFFSlotUI _sold)					
	{
		EventTracker.Instance.UIInteraction("Button", "Sell", "Item");

		// Below capacity, a new empty placeholder goes in front of the first empty slot, both in
		// the hierarchy and in slots, so the grid keeps its size once the sold slot is removed.
		int itemsCount = GameFSM.gameData.armory.GetAllItems (false).Count + GameFSM.gameData.armory.GetAllOverflowItems().Count;
		if (itemsCount < armory.GetItemCapacity (myBuilding.GetLevel ())) 
		{
			GFFEmptySlot empty = Instantiate (emptyPrefab);
			empty.transform.SetParent (gridTransform, false);

			foreach (GFFSlotUI slot in slots)
			{
				if (slot.GetType() != typeof(GFFEmptySlot))
					continue;

				empty.transform.SetSiblingIndex (slot.transform.GetSiblingIndex ());
				empty.Initialize (false, string.Empty);

				// Inserting during foreach is followed at once by break, so the enumerator is not
				// advanced after the list changes.
				slots.Insert (slots.IndexOf (slot), empty);
				break;
			}
		}

		slots.Remove (_sold);

		Destroy (_sold.gameObject);

		RefreshCapacityText();

		if (GameFSM.gameData.armory.recoverItems.Count > 0) 
		{
			buttons[0].gameObject.SetActive (true);
            buttons[1].gameObject.SetActive(true);
		}

		SaveGameManager.Instance.SaveGame ();

		// Destroy is deferred, so thumbnails refresh only after the frame ends, once the sold slot
		// is gone.
		yield return new WaitForEndOfFrame ();

		RefreshItemsThumbnails();
	}

    public void OnClickRecover(GFFSlotUI _sold)
    {
        StartCoroutine("OnClickRecoverCourutine", _sold);
    }

    public IEnumerator OnClickRecoverCourutine(GFFSlotUI _sold)
    {
        EventTracker.Instance.UIInteraction("Button", "Recover", "Item");

        int itemsCount = GameFSM.gameData.armory.GetAllRecoverItems().Count;

        // Recover placeholders are added only while there are fewer than 12 recover items; the new
        // one goes before the first empty slot, or at the end if there is none.
        if (itemsCount < 12)
        {
            GFFEmptySlot empty = Instantiate(emptyPrefab);
            empty.transform.SetParent(gridTransform, false);

            bool foundEmptySlot = false;

            int slotIndex = -1;
            int siblingIndex = -1;

            foreach (GFFSlotUI armorySlot in slots)
            {
                if (armorySlot.GetType() == typeof(GFFEmptySlot))
                {
                    siblingIndex = armorySlot.transform.GetSiblingIndex();
                    slotIndex = slots.IndexOf(armorySlot);
                    foundEmptySlot = true;
                    break;
                }
            }

            if (foundEmptySlot)
            {
                empty.transform.SetSiblingIndex(siblingIndex);
                slots.Insert(slotIndex, empty);
            }
            else
            {
                empty.transform.SetAsLastSibling ();
                slots.Add(empty);
            }

            empty.Initialize(false, string.Empty);
        }

        slots.Remove(_sold);

        Destroy(_sold.gameObject);

        RefreshCapacityText();

        // When the last recover item is gone, this acts as a click on the first button and hides
        // both buttons.
        if (GameFSM.gameData.armory.recoverItems.Count == 0)
        {
            ButtonClickedHandler(GetButton(0).gameObject);
            buttons[0].gameObject.SetActive(false);
            buttons[1].gameObject.SetActive(false);
        }

        SaveGameManager.Instance.SaveGame();

        yield return new WaitForEndOfFrame();

        RefreshItemsThumbnails();
    }

    /// <summary>
    /// Swaps in place on the same list, highest weapon quality at the item's forge level first.
    /// E.g. qualities [2,5,3] become [5,2,3] for i=0, then [5,3,2] for i=1. Pairs with a missing
    /// prefab are skipped, so those items are not moved by that comparison.
    /// </summary>
    public List<EquipableItemData> GetListSort(List<EquipableItemData> _list)
	{
		List<EquipableItemData> list = _list;

		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				EquipableItemData firstData = list [i];
				EquipableItemData secondData = list [j];
				
				EquipableItemPrefab itm1 = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(firstData.objPath);
				EquipableItemPrefab itm2 = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(secondData.objPath);

                if (itm1 == null || itm2 == null)
                    continue;

				if (itm2.equipmentInfo.GetWeaponQuality(secondData.GetForgeLevel(false)) > itm1.equipmentInfo.GetWeaponQuality(firstData.GetForgeLevel(false)))
				{
					EquipableItemData varTmp = firstData;
					list[i] = list[j];
					list[j] = varTmp;	
				}
			}
		}
		
		return list;
	}

    public void RefreshItemsThumbnails()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Only slots that carry a GFFSlotArmory component have an icon to refresh.
            if (slots[i].gameObject.GetComponent<GFFSlotArmory>() != null)
            {
                slots[i].GetComponent<GFFSlotArmory>().icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
            }
        }
    }
}
