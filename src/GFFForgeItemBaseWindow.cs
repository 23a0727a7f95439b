/*
 * Fills a scrollable grid of forge item slots for a forge window and handles its back and
 * close-all buttons. Open gathers the items equipped by the given fighters, sorts the candidates,
 * classifies each one with CheckForgeStatus and passes them group by group to InsertItemsInGrid.
 * InsertItemsInGrid reuses a pooled slot or clones the template. The shared index field counts the
 * slots filled in the current pass, so surplus slots left by an earlier, longer list are destroyed
 * at the end of Open. Open subscribes the button handlers and Close removes them, so each Open
 * should be matched by a Close.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class GFFForgeItemBaseWindow : GFFWindow
{
    /// <summary>
    /// When _selectFightersWeapons is true, the equipped items are appended to _items itself, so
    /// the caller's list grows.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void Open(List<EquipableItemData> _items, GFFForgeWindow _source, List<CityFighter> _fighters, bool _selectFightersWeapons, bool _lockedItemsCanForge, params EquipableItemData[] _otherItems)
    {
        base.Open();
        // Starting at zero makes the slot pool reuse its slots from the first one;
        // InsertItemsInGrid advances index.
        index = 0;
        var foreachStopwatch = new System.Diagnostics.Stopwatch();
        foreachStopwatch.Start();
        if (backButton != null)
        {
            backButton.OnClickEvent += OnBackButtonClickedHandler;
        }
        closeAllButton.OnClickEvent += OnCloseAllClickHadler;
        // Resets the ScrollRect found on scrollRect's parent to normalized position (1,1), which
        // puts the vertical scroll at the top.
        scrollRect.parent.GetComponent<ScrollRect>().normalizedPosition = Vector2.one;

        // This is assigned before sorting and classification because both GetListSort and
        // CheckForgeStatus read forgeWindow.
        forgeWindow = _source;

        // Obtiene todas las armas equipadas
        List<EquipableItemData> _equipedWeapons = new List<EquipableItemData>();
        // Flattens every fighter's items into one list, so an item held by two fighters would
        // appear twice.
        foreach (CityFighter _fighter in _fighters)
        {
            var _armaments = new List<EquipableItemData>();
            _armaments = _fighter.Data.GetAllItems();

            foreach (EquipableItemData _arma in _armaments)
            {
                _equipedWeapons.Add(_arma);
            }
        }

        if (_equipedWeapons.Count > 0)
        {
            for (int j = 0; j < _equipedWeapons.Count; j++)
            {
                if (_selectFightersWeapons)
                {
                    _items.Add(_equipedWeapons[j]);
                }
            }
        }

        // Equipped items are sorted on their own only when they get their own section below;
        // otherwise they were merged into _items and are sorted with it.
        if (!_selectFightersWeapons)
        {
            _equipedWeapons = GetListSort(_equipedWeapons);
        }

        // GetListSort reorders the list in place and returns the same instance.
        _items = GetListSort(_items);

        List<EquipableItemData> _avaibleItems = new List<EquipableItemData>();
        List<EquipableItemData> _equipables = new List<EquipableItemData>();
        List<EquipableItemData> _forgeLevelData = new List<EquipableItemData>();
        List<EquipableItemData> _lockedData = new List<EquipableItemData>();

        // Puts each item into a group by its forge status. DISCARD items, such as those whose
        // prefab cannot be loaded, are dropped. ITEM_MAX_LEVEL items share the available group
        // with forgeable ones.
        for (int i = 0; i < _items.Count; i++)
        {
            EquipableItemPrefab _dummyprefab = null;
            switch (CheckForgeStatus(_items[i], out _dummyprefab, _otherItems))
            {
                case ItemForgeStatus.WILDCARD:
                    _equipables.Add(_items[i]);
                    break;
                case ItemForgeStatus.CAN_BE_FORGED:
                    _avaibleItems.Add(_items[i]);
                    break;
                case ItemForgeStatus.ITEM_MAX_LEVEL:
                    _avaibleItems.Add(_items[i]);
                    break;
                case ItemForgeStatus.NOT_ENOUGH_FORGE_LEVEL:
                    _forgeLevelData.Add(_items[i]);
                    break;
                // The base CheckForgeStatus does not return LOCKED, so this group stays empty
                // unless an override returns it.
                case ItemForgeStatus.LOCKED:
                    _lockedData.Add(_items[i]);
                    break;
                case ItemForgeStatus.DISCARD:
                default:
                    break;
            }
        }
        // The template must be active while it is cloned so that new slots start active; it is
        // hidden again once the grid is filled.
        template.gameObject.SetActive(true);
        // Counts forgeable and max-level items only, not wildcards.
        avaibleWeapons = _avaibleItems.Count;

        // The grid order is wildcards, then available items, then the separately listed equipped
        // items, then locked items, then items above the forge level.
        foreach (EquipableItemData _item in _equipables)
        {
            InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: true, _equiped: false, _showLockedStyle: false);
        }

        foreach (EquipableItemData _item in _avaibleItems)
        {
            // Equipped items in the available group stay forgeable but are flagged as equipped and
            // labelled with their owner's name.
            if (_equipedWeapons.Contains(_item))
            {
                InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: true, _equiped: true, _showLockedStyle: false, _error: GetNameOfOwner(_item, _fighters));
            }
            else
            {
                InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: true, _equiped: false, _showLockedStyle: false);
            }
        }

        if (!_selectFightersWeapons)
        {
            // Equipped items listed here can be selected but not forged.
            foreach (EquipableItemData _item in _equipedWeapons)
            {
                InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: false, _equiped: true, _showLockedStyle: false, _error: GetNameOfOwner(_item, _fighters));
            }
        }

        foreach (EquipableItemData _item in _lockedData)
        {
            InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: false, _equiped: false, _showLockedStyle: true, _error: "_LOCKED_ITEM_ERROR");
        }

        foreach (EquipableItemData _item in _forgeLevelData)
        {
            InsertItemsInGrid(_item: _item, _canSelected: true, _canForge: false, _equiped: false, _showLockedStyle: false, _error: "FORGE_LEVEL_ERROR_ITEM");
        }

        // Removes surplus slots from the end. For example, 12 slots from a previous Open and 8
        // items now leaves index at 8, so the last 4 slots are destroyed.
        while (index < slots.Count)
        {
            Destroy(slots[slots.Count - 1].gameObject);
            slots.RemoveAt(slots.Count - 1);
        }
        template.gameObject.SetActive(false);
        _equipedWeapons.Clear();
    }

    /// <summary>
    /// Returns the name of the first fighter whose items contain _item, or the literal "none" when
    /// no fighter holds it. Each fighter's item list is fetched again on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetNameOfOwner(EquipableItemData _item, List<CityFighter> _fighters)
    {
        foreach (CityFighter _fighter in _fighters)
        {
            List<EquipableItemData> _equipedWeapons = new List<EquipableItemData>();
            _equipedWeapons = _fighter.Data.GetAllItems();
            if (_equipedWeapons.Contains(_item))
            {
                return _fighter.Data.name;
            }
        }
        return "none";
    }

    /// <summary>
    /// Scans linearly, comparing each slot's Item with item using ==. It returns true on the first
    /// match and false for an empty list.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool checkItemInsideList(EquipableItemData item, List<GFFItemSlotBase> listOfItems)
    {
        for (int i = 0; i < listOfItems.Count; i++)
        {
            if (listOfItems[i].Item == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the handlers added in Open. The back button is optional on both sides, but
    /// closeAllButton must be assigned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        if (backButton != null)
        {
            backButton.OnClickEvent -= OnBackButtonClickedHandler;
        }
        closeAllButton.OnClickEvent -= OnCloseAllClickHadler;
    }

    /// <summary>
    /// Closes the parent forge window first, then every window through CloseAll.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnCloseAllClickHadler(GameObject _target)
    {
        forgeWindow.Close(true);
        CloseAll();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnBackButtonClickedHandler(GameObject _target)
    {
        Close(true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public abstract void OnSelectedItemClick(GFFForgeItemBase _item, EquipableItemData _itemData);

    /// <summary>
    /// Resets each pooled slot in place without destroying or removing it, so index and the slot
    /// count are unchanged.
    /// </summary>
    public virtual void CleanGrid()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            var currentSlot = slots[i];
            currentSlot.Reset();
        }
    }

    /// <summary>
    /// Exchange sort on the given list, modified in place. For each position i, any later item with
    /// a higher weapon quality is swapped in, which gives descending quality. Pairs where either
    /// prefab cannot be loaded are skipped. For example, qualities 2, 5, 3 become 5, 2, 3 after i =
    /// 0, then 5, 3, 2 after i = 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<EquipableItemData> GetListSort(List<EquipableItemData> _list)
    {
        var resultList = new List<EquipableItemData>();
        resultList = _list;
        for (int i = 0; i < resultList.Count; i++)
        {
            for (int j = i + 1; j < resultList.Count; j++)
            {
                EquipableItemData item1 = resultList[i];
                EquipableItemData item2 = resultList[j];
                var item1Prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item1.objPath);
                var item2Prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item2.objPath);

                if (item1Prefab == null || item2Prefab == null)
                    continue;

                int item1WeaponQuality = item1Prefab.equipmentInfo.GetWeaponQuality(item1.GetForgeLevel(false));
                int item2WeaponQuality = item2Prefab.equipmentInfo.GetWeaponQuality(item2.GetForgeLevel(false));

                // With tutorial secondary items present, a tutorial item moves ahead of a
                // non-tutorial one and is never displaced. Quality is compared only when neither
                // item of the pair is a tutorial item.
                if (forgeWindow != null && forgeWindow.tutorialSecondaryItems.Length > 0) // Arma secundaria especifica para tutorial
                {
                    bool item1IsTutoSecondaryItem = Array.Exists(forgeWindow.tutorialSecondaryItems,
                                                                                                     x => x == item1);
                    bool item2IsTutoSecondaryItem = Array.Exists(forgeWindow.tutorialSecondaryItems,
                                                                                                     x => x == item2);
                    // La arma secundaria que queremos está primero
                    if (!item1IsTutoSecondaryItem && item2IsTutoSecondaryItem == true)
                    {
                        EquipableItemData swap = item1;
                        resultList[i] = resultList[j];
                        resultList[j] = swap;
                    }
                    else
                    // No están ninguna de las 2
                    if (!item1IsTutoSecondaryItem && !item2IsTutoSecondaryItem)
                    {
                        if (item2WeaponQuality > item1WeaponQuality)
                        {
                            EquipableItemData swap = item1;
                            resultList[i] = resultList[j];
                            resultList[j] = swap;
                        }
                    }
                }
                else
                if (item2WeaponQuality > item1WeaponQuality)
                {
                    EquipableItemData swap = item1;
                    resultList[i] = resultList[j];
                    resultList[j] = swap;
                }
            }
        }

        return resultList;
    }

    /// <param name="_item"> CItem </param>
    /// <param name="_canSelected"> AbbleToBeSelected </param>
    /// <param name="_canForge"> CanForgeThisItem </param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void InsertItemsInGrid(EquipableItemData _item, bool _canSelected, bool _canForge, bool _equiped = false, bool _showLockedStyle = false, string _error = null)
    {
        GFFForgeItemBase _itemSlot;
        // Reuses the slot at index if the pool has one. Otherwise it clones the template under the
        // template's parent, keeping local layout because worldPositionStays is false, and adds
        // the clone to the pool.
        if (index >= slots.Count)
        {
            _itemSlot = Instantiate(template);
            _itemSlot.transform.SetParent(template.transform.parent, false);
            slots.Add(_itemSlot);
        }
        else
        {
            _itemSlot = slots[index].GetComponent<GFFForgeItemBase>();
        }
        _itemSlot.Initialize(_item, this, _canForge, _canSelected, _equiped, _showLockedStyle, _error);
        // Only the first itemsToShowThumbnailInOpen slots load their icon now, and only if the
        // slot's icon component is enabled.
        if (index < itemsToShowThumbnailInOpen && _itemSlot.icon.enabled)
        {
            _itemSlot.ShowIcon();
        }
        index++;
    }

    /// <summary>
    /// Turns off interactability of the RebornButton on instancedBackground; ActivateBackground
    /// below turns it back on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DeActivateBackground()
    {
        instancedBackground.GetComponent<RebornButton>().interactable = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ActivateBackground()
    {
        instancedBackground.GetComponent<RebornButton>().interactable = true;
    }

    /// <summary>
    /// No prefab gives DISCARD and a wildcard prefab gives WILDCARD. Below a forge max level of 50,
    /// the prefab's lootMetalevel is compared with that level; for example, lootMetalevel 12 with
    /// forge level 10 gives NOT_ENOUGH_FORGE_LEVEL. From 50 up, the item's own forge level is
    /// compared with its maxForgeLevel instead.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual ItemForgeStatus CheckForgeStatus(EquipableItemData _item, out EquipableItemPrefab _loadedPrefab, params EquipableItemData[] _otherItems)
    {
        ItemForgeStatus isItemWeapon = ItemForgeStatus.DISCARD;
        _loadedPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        if (_loadedPrefab == null) return ItemForgeStatus.DISCARD;

        if (_loadedPrefab.equipmentInfo.isForgeWildCard) { return ItemForgeStatus.WILDCARD; }

        // Requires forgeWindow, which Open assigns before classification.
        int forgeLevel = forgeWindow.forgeBuilding.GetForgeMaxLevel();
        if (forgeLevel < 50)
        {
            int itemMinForgeLevelNeeded = _loadedPrefab.equipmentInfo.lootMetalevel;
            if (itemMinForgeLevelNeeded <= forgeLevel)
            {
                isItemWeapon = ItemForgeStatus.CAN_BE_FORGED;
            }
            else
            {
                isItemWeapon = ItemForgeStatus.NOT_ENOUGH_FORGE_LEVEL;
            }
        }
        else
        {
            if (_item.GetForgeLevel(false) >= _loadedPrefab.equipmentInfo.maxForgeLevel)
            {
                isItemWeapon = ItemForgeStatus.ITEM_MAX_LEVEL;
            }
            else
            {
                isItemWeapon = ItemForgeStatus.CAN_BE_FORGED;
            }
        }


        return isItemWeapon;
    }
}
