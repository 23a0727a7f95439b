using System;
using System.Collections.Generic;

/// <summary>
/// Class that deals with a custom inventory slot system
/// It can or cannot have an overflow area
/// </summary>
[Serializable]
public class Inventory<T> where T : GenericItemData
{
    /// <summary>
    /// When false, full inventories drop items instead of queuing them, and the overflow and
    /// recover lists are ignored by lookups and recovery.
    /// </summary>
    public bool overflowEnabled;

    /// <summary>
    /// Item slots of this inventory
    /// </summary>
    public List<ItemSlot<T>> standardInventory;

    /// <summary>
    /// Overflow entries are created on demand, one per item, so this list has no fixed size;
    /// emptied entries are pruned when read.
    /// </summary>
    public List<ItemSlot<T>> overflowItems;
    /// <summary>
    /// Holds copies of removed slots, so an item can be put back later by id through RecoverItem.
    /// </summary>
    public List<ItemSlot<T>> recoverItems;
    /// <summary>
    /// Entries only count against free space in GetFreeSlotsCount; no item is ever stored in them
    /// by this class.
    /// </summary>
    public List<ItemSlot<T>> reservedSlots;

    //Events for UI
    public delegate void DelegateItem(ItemSlot<T> _item);
    public event DelegateItem OnItemAdded;
    public event DelegateItem OnItemRemoved;

    /// <summary>
    /// Init the inventory ONLY in case it wasn't initialized yet
    /// </summary>
    /// <param name="_genericSlots">The number of generic slots it will have</param>
    /// <param name="_enableOverflow">If true, an inventory without free space can actually have unlimited extra space. If false, the items will be lost when inventory's full</param>
    public void Init(int _genericSlots, bool _enableOverflow)
    {
        var start = new Dictionary <SlotType, int>();
        start.Add(SlotType.Generic, _genericSlots);
        Init(start, _enableOverflow);
    }

    /// <summary>
    /// Init the inventory ONLY in case it wasn't initialized yet
    /// </summary>
    /// <param name="_startingSlots">Slot types we want to have</param>
    /// <param name="_enableOverflow">If true, an inventory without free space can actually have unlimited extra space. If false, the items will be lost when inventory's full</param>
    public void Init(Dictionary<SlotType, int> _startingSlots, bool _enableOverflow = false)
    {
        // Treating an empty list like null means a serialized but empty inventory is rebuilt,
        // while one that already has slots keeps them and ignores _startingSlots.
        if (standardInventory == null || standardInventory.Count == 0)
        {
            standardInventory = new List<ItemSlot<T>>();

            // Slots are appended in dictionary order, so with Generic 2 and one typed entry of 1
            // the list holds three slots in that order.
            foreach (var pair in _startingSlots)
            {
                for (int i = 0; i < pair.Value; i++)
                {
                    standardInventory.Add(new ItemSlot<T>(pair.Key));
                }
            }
        }

        // The recover list is created only together with the overflow list, so one that is null
        // alone stays null.
        if (overflowItems == null)
        {
            overflowItems = new List<ItemSlot<T>>();
            recoverItems = new List<ItemSlot<T>>();
        }

        if (reservedSlots == null)
        {
            reservedSlots = new List<ItemSlot<T>>();
        }

        // This is always applied, even when the slots were kept from an earlier Init.
        overflowEnabled = _enableOverflow;
    }

    /// <summary>
    /// Returns the first ocurrence of a GenericItemData contained in the collection of item slots based on the id
    /// </summary>
    public T FindItemInCollection(string _id, List<ItemSlot<T>> _collection)
    {
        var slot = _collection.Find(x => x.itemData != null && x.itemData.id == _id);
        if (slot != null)
            return slot.itemData;

        return default(T);
    }

    /// <summary>
    /// Returns the first ocurrence of a ItemSlot contained in the collection based on the GenericItemData stored
    /// </summary>
    public ItemSlot<T> FindSlotInCollection(T _item, List<ItemSlot<T>> _collection)
    {
        // Matches by reference, so a different instance with the same id is not found.
        return _collection.Find(x => x.itemData != null && x.itemData == _item);
    }

    /// <summary>
    /// Returns the first ocurrence of a ItemSlot contained in the collection based on the id of the GenericItemData stored
    /// </summary>
    public ItemSlot<T> FindSlotInCollection(string _id, List<ItemSlot<T>> _collection)
    {
        return _collection.Find(x => x.itemData != null && x.itemData.id == _id);
    }

    /// <summary>
    /// Returns all the GenericItemData contained in the collection ItemSlots
    /// </summary>
    public List<T> GetAllItemsFromCollection(List<ItemSlot<T>> _collection)
    {
        List<T> items = new List<T>();
        foreach (ItemSlot<T> slot in new List<ItemSlot<T>>(_collection))
        {
            if (slot.itemData != null)
            {
                items.Add(slot.itemData);
            }
            else
            {
                // A copy is enumerated, so removing from the collection here is safe.
                if (overflowEnabled && (_collection == recoverItems || _collection == overflowItems))
                {
                    _collection.Remove(slot);
                }
            }
        }
        return items;
    }

    /// <summary>
    /// Adds an item to the inventory regardless the available free slot type. Returns true if it could find space, false if not
    /// </summary>
    public bool AddItem(T _item, bool _isNew = false)
    {
        // The slot type comes from the item's prefab path; for non-equipable item types it is
        // always Generic.
        return AddItem(_item, GetSlotType(_item.objPath), _isNew);
    }

    /// <summary>
    /// Adds an item to the inventory after a new free slot was found. Returns true if it could find space, false if not
    /// </summary>
    public bool AddItem(T _item, SlotType _slot, bool _isNew = false)
    {
        bool doesAdd = false;
        ItemSlot<T> freeSlot = null;
        // Newly created items are registered with the manager for their item kind before any space
        // check, so they are registered even if the add then fails.
        if (_isNew)
        {
            if (_item is EquipableItemData)
            {
                GFFEquipableItemManager.volatileItems.Add(_item);
            }
            else if (_item is ConsumableItemData)
            {
                GFFConsumableItemManager.volatileItems.Add(_item);
            }
        }
        // Free standard slots are tried first; overflow is used only when none fits.
        freeSlot = SearchFreeSlot(_slot);
        doesAdd = freeSlot != null;
        if (doesAdd)
        {
            freeSlot.itemData = _item;
        }
        if (!doesAdd && overflowEnabled)
        {
            // The overflow entry keeps the requested slot type so TryResolveOverflow can later
            // match it to a freed slot of that type.
            freeSlot = new ItemSlot<T>(_slot, _item);
            overflowItems.Add(freeSlot);
            doesAdd = true;
        }
        // Listeners receive the overflow entry when the item went to overflow, not a standard
        // slot.
        if (doesAdd && OnItemAdded != null)
        {
            OnItemAdded(freeSlot);
        }
        return doesAdd;
    }

    /// <summary>
    /// Searches a free slot
    /// </summary>
    ItemSlot<T> SearchFreeSlot(SlotType _slot)
    {
        ItemSlot<T> freeSlot = null;
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData == null)
            {
                // A Generic slot accepts any type, and the first empty match in list order wins,
                // so typed and generic slots are filled in their stored order.
                if (slot.type == _slot || slot.type == SlotType.Generic)
                {
                    //Found a free slot
                    freeSlot = slot;
                    break;
                }
            }
        }
        return freeSlot;
    }

    /// <summary>
    /// Returns all the actual items the inventory contains
    /// </summary>
    public List<T> GetAllItems(bool _includeOverflow = false)
    {
        List<T> allItems = GetAllItemsFromCollection(standardInventory);
        // Overflow items are returned only when both the flag and overflowEnabled are set.
        if (_includeOverflow && overflowEnabled)
            allItems.AddRange(GetAllItemsFromCollection(overflowItems));
        return allItems;
    }

    /// <summary>
    /// Returns a list of the items that pass the given filter
    /// </summary>
    public List<T> FilterItems(Predicate<T> _filter, bool _includeOverflow = true)
    {
        List<T> allItems = new List<T>();
        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData != null && _filter(slot.itemData))
            {
                allItems.Add(slot.itemData);
            }
        }
        // Unlike GetAllItems, this reads the overflow list without checking overflowEnabled.
        if (_includeOverflow)
        {
            foreach (ItemSlot<T> slot in overflowItems)
            {
                if (slot.itemData != null && _filter(slot.itemData))
                {
                    allItems.Add(slot.itemData);
                }
            }
        }
        return allItems;
    }

    /// <summary>
    /// Finds an item based on its id
    /// </summary>
    public T FindItem(string _id)
    {
        var item = FindItemInCollection(_id, standardInventory);
        // Comparison with default(T) is a reference null check, since T is a class.
        if (overflowEnabled == true && item == default(T))
        {
            item = FindItemInCollection(_id, overflowItems);
        }

        return item;
    }

    /// <summary>
    /// Finds items based on their original prefab path
    /// </summary>
    public List<T> FindItemsOfPrefab(string _objPath)
    {
        List<T> items = new List<T>();

        foreach (ItemSlot<T> slot in standardInventory)
        {
            if (slot.itemData != null && slot.itemData.objPath == _objPath)
            {
                items.Add(slot.itemData);
                // The loop stops at the first match, so the list holds at most one item.
                break;
            }
        }

        return items;
    }

    /// <summary>
    /// Removes an item from a specific standard inventory slot
    /// </summary>
    protected void RemoveFromStandardInventory(ItemSlot<T> _slot, bool _canBeRecovered = true)
    {
        if (_canBeRecovered)
        {
            // A new slot is stored so clearing the standard slot below does not clear the
            // recoverable copy.
            recoverItems.Add(new ItemSlot<T>(_slot.type, _slot.itemData));
        }

        _slot.itemData = default(T);

        if (overflowEnabled)
        {
            // Runs after the slot is emptied so an overflow item can move straight into it.
            TryResolveOverflow(_slot);
        }
    }

    /// <summary>
    /// Removes an item from the inventory. And optionally set if the item was removed from the game or just from this inventory
    /// </summary>
    public void RemoveItem(T _item, bool _canBeRecovered = true)
    {
        var slot = FindSlot(_item);
        bool fireCallback = false;

        if (slot != null)
        {
            RemoveFromStandardInventory(slot, _canBeRecovered);
            fireCallback = true;
        }
        else
        {
            if (overflowEnabled)
            {
                slot = FindSlotInCollection(_item, overflowItems);
                if (slot != null)
                {
                    if (_canBeRecovered)
                    {
                        recoverItems.Add(new ItemSlot<T>(slot.type, slot.itemData));
                    }
                    // Overflow entries are removed outright instead of cleared, since overflow
                    // holds only occupied entries.
                    overflowItems.Remove(slot);

                    fireCallback = true;
                }
            }
        }

        if (fireCallback && OnItemRemoved != null)
        {
            // For standard slots the callback gets the now empty slot, so listeners cannot read
            // the removed item from it.
            OnItemRemoved(slot);
        }
    }

    /// <summary>
    /// Removes an item from the inventory given its id, the item can always be recovered
    /// </summary>
    public void RemoveItem(string _id)
    {
        var slot = FindSlot(_id);
        bool fireCallback = false;

        if (slot != null)
        {
            RemoveFromStandardInventory(slot);
            fireCallback = true;
        }
        else
        {
            if (overflowEnabled)
            {
                slot = FindSlotInCollection(_id, overflowItems);
                if (slot != null)
                {
                    recoverItems.Add(new ItemSlot<T>(slot.type, slot.itemData));
                    overflowItems.Remove(slot);

                    fireCallback = true;
                }
            }
        }

        if (fireCallback && OnItemRemoved != null)
        {
            OnItemRemoved(slot);
        }
    }

    /// <summary>
    /// Adds X slots with a Generic slot type to the inventory
    /// </summary>
    public void AddSlots(int _quantity)
    {
        for (int i = 0; i < _quantity; i++)
        {
            standardInventory.Add(new ItemSlot<T>(SlotType.Generic));
        }
    }

    /// <summary>
    /// Adds X slots with a given slot type to the inventory
    /// </summary>
    public void AddSlots(SlotType _type, int _quantity)
    {
        for (int i = 0; i < _quantity; i++)
        {
            standardInventory.Add(new ItemSlot<T>(_type));
        }
    }

    /// <summary>
    /// Gets the slot of an item
    /// </summary>
    public ItemSlot<T> FindSlot(T _item)
    {
        return FindSlotInCollection(_item, standardInventory);
    }

    /// <summary>
    /// Gets the slot of an item given its id
    /// </summary>
    public ItemSlot<T> FindSlot(string _id)
    {
        return FindSlotInCollection(_id, standardInventory);
    }

    /// <summary>
    /// Gets the slottype of an item given it path
    /// </summary>
    public SlotType GetSlotType(string _path)
    {
        SlotType type = SlotType.Generic;

        // Only equipable item types look up a specific slot type; every other T stays Generic.
        if (typeof(T).IsSubclassOf(typeof(EquipableItemData)) || typeof(T).Equals(typeof(EquipableItemData)))
        {
            type = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_path).GetItemDefinition().slotType;
        }

        return type;
    }

    /// <summary>
    /// Gets all the items that are equipped to a certain slot type attachment type
    /// </summary>
    public List<T> FindItemsBySlotType(SlotType _type)
    {
        List<T> items = new List<T>();

        for (int i = 0; i < standardInventory.Count; i++)
        {
            // Asking for Generic returns items from every slot, not just from Generic slots.
            if (_type == SlotType.Generic || standardInventory[i].type == _type)
            {
                if (standardInventory[i].itemData != null)
                    items.Add(standardInventory[i].itemData);
            }
        }

        return items;
    }

    /// <summary>
    /// Obtains the slots of the given type or of the generic type.
    /// </summary>
    public List<ItemSlot<T>> GetSlotsByType(SlotType _type, bool onlyEmpty = false, List <ItemSlot<T>> _collection = null)
    {
        if(_collection == null)
        {
            _collection = standardInventory;
        }
        // Generic slots always match, so the result for a typed request also includes all Generic
        // slots.
        return onlyEmpty ? _collection.FindAll(slot =>
            (_type == slot.type || slot.type == SlotType.Generic) && slot.itemData == null) :
            _collection.FindAll(slot => _type == slot.type || slot.type == SlotType.Generic);
    }

    /// <summary>
    /// Gets the amount of free slots based on its type, minus the reserved ones.
    /// </summary>
    public int GetFreeSlotsCount(SlotType _slot)
    {
        int result = 0;
        int amountTaken = 0;
        foreach (var slot in standardInventory)
        {
            if (slot.itemData != null)
                continue;

            // Counts empty slots of the requested type plus all empty Generic slots.
            if (_slot != slot.type && slot.type != SlotType.Generic)
                continue;

            result++;
        }

        if (reservedSlots == null)
        {
            reservedSlots = new List<ItemSlot<T>>();
        }

        foreach (var slot in reservedSlots)
        {
            // Reserved entries are created empty, so each one normally subtracts one; with 3 free
            // slots and 5 reservations the result is -2.
            if (slot.itemData != null)
                continue;

            if (slot.type != _slot && slot.type != SlotType.Generic)
                continue;

            amountTaken++;
        }

        // The result can go negative, which HasEnoughSpace reads as no space.
        result -= amountTaken;

        return (result);
    }

    /// <summary>
    /// Checks that the slots are free and then return true or not
    /// </summary>
    public bool HasEnoughSpace(SlotType _slot, int _quantity = 1)
    {
        int slotsCount = GetFreeSlotsCount(_slot);
        return (slotsCount >= _quantity);
    }

    /// <summary>
    /// Gets all the overflow items of this inventory
    /// </summary>
    public List<T> GetAllOverflowItems()
    {
        return GetAllItemsFromCollection(overflowItems);
    }

    /// <summary>
    /// Attempts to solve the overflow by moving an overflow item into the slot
    /// </summary>
    protected void TryResolveOverflow(ItemSlot<T> _slot)
    {
        List<ItemSlot<T>> slotsFilter = null;

        // A freed Generic slot can take any overflow item; a typed slot only one of its type or a
        // Generic entry.
        if (_slot.type == SlotType.Generic)
        {
            slotsFilter = overflowItems;
        }
        else
        {
            slotsFilter = GetSlotsByType(_slot.type, false, overflowItems);
        }

        if (slotsFilter.Count > 0)
        {
            // A copy is enumerated, so removing from overflowItems inside the loop is safe.
            foreach (ItemSlot<T> slot in new List<ItemSlot<T>>(slotsFilter))
            {
                if (slot.itemData != null)
                {
                    _slot.itemData = slot.itemData;
                    overflowItems.Remove(slot);
                    break;
                }
                else
                {
                    overflowItems.Remove(slot);
                }
            }
        }
    }

    #region RECOVERABLE ITEMS SECTION
    /// <summary>
    /// Adds an item back using the recover items
    /// </summary>
    public void RecoverItem(string _id)
    {
        // Recovery is disabled entirely when overflow is off, even though removed items are still
        // recorded.
        if (!overflowEnabled)
            return;

        ItemSlot<T> foundSlotRecover = null;

        foundSlotRecover = FindRecoverSlot(_id);

        if (foundSlotRecover != null)
        {
            // The item is re-added through the normal path, so it may land in overflow; it leaves
            // the pool even if the add returns false.
            AddItem(foundSlotRecover.itemData);
            recoverItems.Remove(foundSlotRecover);
        }
    }

    /// <summary>
    /// Gets all the items that can be recovered from this inventory
    /// </summary>
    public List<T> GetAllRecoverItems()
    {
        return GetAllItemsFromCollection(recoverItems);
    }

    /// <summary>
    /// Clears the recover items pool
    /// </summary>
    public void ClearRecoverItems()
    {
        recoverItems.Clear();
    }

    /// <summary>
    /// Find slot with the specific id item that is on the recover slot collection
    /// </summary>
    protected ItemSlot<T> FindRecoverSlot(string _id)
    {
        return FindSlotInCollection(_id, recoverItems);
    }
    #endregion

    /// <summary>
    /// Reserve a slot to store an instance. Its has been created in order to prevent mix items instances between different splitter
    /// </summary>
    public void ReserveSlot(SlotType _slot)
    {
        // The reservation is an empty slot of the given type that lowers the free count until
        // cleared.
        ItemSlot<T> reservedSlot = new ItemSlot<T>(_slot);
        if (reservedSlots == null)
        {
            reservedSlots = new List<ItemSlot<T>>();
        }
        reservedSlots.Add(reservedSlot);
    }

    /// <summary>
    /// Clean all reserve slots
    /// </summary>
    public void ClearAllReservedSlots()
    {
        if (reservedSlots != null)
        {
            reservedSlots.Clear();
        }
    }
}
