/*
 * Lets the player pick up to four secondary items to forge into a main item, on top of the base
 * forge item window. Open fills the grid, optionally with extra tutorial items, and hooks the
 * bar's next button to the back handler; Close unhooks it. Each item click adds or removes the
 * item in both selectedItems and selectedItemsForged, then refreshes the info bar or hides it when
 * nothing is picked. Leaving through the back handler passes the picked list to
 * OnClickBackInForgedWindow subscribers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public partial class GFFForgeSecondaryItemsWindow : GFFForgeItemBaseWindow
{
    public delegate void OnBackClicDelegate(List<EquipableItemData> _items);

    /// <summary>
    /// Static, so subscribers hear it from every window instance; raised when a pick is refused for
    /// reaching max level.
    /// </summary>
    public static event Action OnMaxWeaponLevelReached;

    public event OnBackClicDelegate OnClickBackInForgedWindow;


    public void Open(List<EquipableItemData> _items, GFFForgeWindow _source, List<CityFighter> _fighters, EquipableItemData _mainItem)
    {
        // The override empties selectedItems, so the picks still held in selectedItemsForged can
        // be re-added to it once the grid is rebuilt.
        CleanGrid();
        // The main item is the only entry in the other-items array, which is what CheckForgeStatus
        // compares against to mark it DISCARD.
        base.Open(_items, _source, _fighters, false, false, new EquipableItemData[] { _mainItem });

        if (selectedItemsForged.Count == 0)
        {
            bar.HideInfoBar();
        }
        else
        {
            SelectItemsPreviouslySelected(selectedItemsForged);
        }

        // Added on every Open and removed in Close, so an Open without a matching Close would make
        // the handler run twice.
        bar.nextButton.OnClickEvent += OnBackButtonClickedHandler;
        mainItem = _mainItem;
        forgeBuilding = _source.forgeBuilding;
    }

    public void Open(List<EquipableItemData> _items, GFFForgeWindow _source, List<CityFighter> _fighters, EquipableItemData _mainItem, EquipableItemData[] _tutorialSecondary)
    {
        CleanGrid();

        List<EquipableItemData> tmp = new List<EquipableItemData>();
        tmp.AddRange(_items);
        // Tutorial items join the grid, and this overload does not restore earlier picks.
        tmp.AddRange(_tutorialSecondary);

        base.Open(tmp, _source, _fighters, false, false, new EquipableItemData[] { _mainItem });

        if (selectedItemsForged.Count == 0)
            bar.HideInfoBar();

        bar.nextButton.OnClickEvent += OnBackButtonClickedHandler;
        mainItem = _mainItem;
        forgeBuilding = _source.forgeBuilding;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        backButton.OnClickEvent -= OnBackButtonClickedHandler;
        closeAllButton.OnClickEvent -= OnCloseAllClickHadler;
        bar.nextButton.OnClickEvent -= OnBackButtonClickedHandler;
    }

    public override void OnSelectedItemClick(GFFForgeItemBase _item, EquipableItemData _itemData)
    {
        GFFForgeSecondaryItem itemForged = _item.gameObject.GetComponent<GFFForgeSecondaryItem>();

        // With four items held, a click can only deselect.
        if (selectedItems.Count < 4) // check the weapons selected is no more than 4
        {
            if (!selectedItems.Contains(_itemData))
            {
                selectedItems.Add(_itemData);

                // The item is added first so the forge judges the would-be set. Because of Count >
                // 1 the first pick is always kept. Example: main plus A is accepted; if adding B
                // would reach max level, B is removed, the event fires and the error shows.
                if (forgeBuilding.WillForgeAtMaxLevel(mainItem, selectedItems) && selectedItems.Count > 1)
                {
                    selectedItems.Remove(_itemData);
                    if (OnMaxWeaponLevelReached != null)
                    {
                        OnMaxWeaponLevelReached();
                    }
                    ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FORGE_MAX_LEVEL_WITH_SELECTED_WEAPONS"));
                }
                else
                {
                    selectedItemsForged.Add(itemForged);
                    itemForged.selected.SetActive(true);
                }
            }
            else
            {
                RemoveForgeItemFromList(itemForged, _itemData);
            }
        }
        else if (selectedItems.Contains(_itemData))
	    {
            RemoveForgeItemFromList(itemForged, _itemData);
        }
        
        bar.UpdateInfoBar(mainItem, selectedItems, forgeBuilding);

        if (selectedItems.Count == 0)
        {
            bar.HideInfoBar();
        }

    }

    protected override void OnBackButtonClickedHandler(GameObject _target)
    {
        base.OnBackButtonClickedHandler(_target);
        // Invoked without a null check, so a subscriber must be attached.
        OnClickBackInForgedWindow(selectedItems);
    }

    public void RemoveForgeItemFromList(GFFForgeSecondaryItem _item, EquipableItemData _itemData)
    {
        // An entry kept from an earlier opening is a different component for the same data, so it
        // is also looked up by item reference.
        selectedItemsForged.Remove(_item);
        for (int i = 0; i < selectedItemsForged.Count; i++)
        {
            if (selectedItemsForged[i].Item == _itemData)
            {
                selectedItemsForged.Remove(selectedItemsForged[i]);
                break;
            }
        }
        selectedItems.Remove(_itemData);
        _item.selected.SetActive(false);
    }

    public override void CleanGrid()
    {
        base.CleanGrid();
        selectedItems.Clear();
    }

    protected override ItemForgeStatus CheckForgeStatus(EquipableItemData _item, out EquipableItemPrefab _loadedPrefab, EquipableItemData[] _otherItems)
    {
        ItemForgeStatus toReturn = base.CheckForgeStatus(_item, out _loadedPrefab, _otherItems);

        // Assumes _otherItems is non-empty, with the main item first.
        if (_item == _otherItems[0])
        {
            toReturn = ItemForgeStatus.DISCARD;
        }
        else if (_item.locked)
        {
            toReturn = ItemForgeStatus.LOCKED;
        }

        return toReturn;
    }

    public void SelectItemsPreviouslySelected(List<GFFForgeSecondaryItem> _selectedItems)
    {
        for (int i = 0; i < selectedItemsForged.Count; i++)
        {
            for (int j = 0; j < slots.Count; j++)
            {
                GFFForgeSecondaryItem tmp = slots[j].GetComponent<GFFForgeSecondaryItem>();
                // Matched by id because the rebuilt grid holds new item instances; entries with no
                // matching slot are skipped.
                if (tmp.Item.id == selectedItemsForged[i].Item.id)
                {
                    selectedItems.Add(tmp.Item);
                    tmp.selected.SetActive(true);
                    break;
                }
            }
        }
    }
}
