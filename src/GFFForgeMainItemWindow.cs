/*
 * Picker for the forge's main item. Both Open overloads clear the grid before the base opening,
 * and one first inserts a tutorial item. A click sends the chosen item to OnClickMainItem
 * subscribers and then closes the window. CheckForgeStatus narrows the base status for scrap,
 * wildcard and already selected items.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public partial class GFFForgeMainItemWindow : GFFForgeItemBaseWindow
{
    public delegate void OnItemClicDelegate(EquipableItemData _fighterData);

    public event OnItemClicDelegate OnClickMainItem;

    public void Open(List<EquipableItemData> _items, GFFForgeWindow _source, EquipableItemData[] _forgedItemsSelected, List<CityFighter> _fighters)
    {
        CleanGrid();
        base.Open(_items, _source, _fighters, true, true, _forgedItemsSelected);
    }

    public void Open(List<EquipableItemData> _items, GFFForgeWindow _source, EquipableItemData[] _forgedItemsSelected, List<CityFighter> _fighters, EquipableItemData _tutorialItem)
    {
        CleanGrid();
        // The tutorial item goes into the cleared grid before base.Open adds the rest.
        InsertItemsInGrid(_tutorialItem, true, true);
        base.Open(_items, _source, _fighters, true, true, _forgedItemsSelected);
    }

    public override void OnSelectedItemClick(GFFForgeItemBase _item, EquipableItemData _itemData)
    {
        selectedItemData = _itemData;
        // Subscribers receive the item before Close runs.
        OnClickMainItem(selectedItemData);
        Close();
    }

    public override void CleanGrid()
    {
        base.CleanGrid();
        selectedItemData = null;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        closeAllButton.OnClickEvent -= OnCloseAllClickHadler;
    }

    protected override ItemForgeStatus CheckForgeStatus(EquipableItemData _item, out EquipableItemPrefab _loadedPrefab, EquipableItemData[] _otherItems)
    {
        ItemForgeStatus _resultStatus = base.CheckForgeStatus(_item, out _loadedPrefab, _otherItems);
        // Without a loaded prefab the base status is returned unchanged.
        if (_loadedPrefab == null)
            return _resultStatus;
        EquipableItemPrefab _info = _loadedPrefab;
        // Scrap and forge wildcards are always discarded as main items.
        if (_info.equipmentInfo.type == EquipableType.SCRAP || _info.equipmentInfo.type == EquipableType.FORGEWILDCARD)
            return ItemForgeStatus.DISCARD;
        // An item equal to any entry in _otherItems becomes LOCKED if it is locked, otherwise
        // DISCARD. For example, a locked item that matches one entry gives LOCKED.
        for (int i = 0; i < _otherItems.Length; i++)
            if (_item == _otherItems[i])
            {
                if (_item.locked)
                    _resultStatus = ItemForgeStatus.LOCKED;
                else
                    _resultStatus = ItemForgeStatus.DISCARD;
            }
        return _resultStatus;
    }
}
