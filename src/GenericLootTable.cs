/*
 * Picks one entry from a loot table at random. RandomItem fills in missing options (tag from the
 * live event or the table, rarity from an optional RandomRarity component). PrepareItemList
 * narrows itemList to matching entries, and OpenRandom weights them by the subclass's
 * CalculateFinalChance and by past pops before GetChanceIndex draws one. ReduceChance stores the
 * pick in the game data that OpenRandom reads on later calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract partial class GenericLootTable<T> : MonoBehaviour where T : GenericLootInfo
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual T RandomItem(RandomItemOptions _options = null,float _lootMetaLevel = -1f,Predicate<GenericLootInfo> _filter = null,bool reduceChance = true)
    {
        // Meta levels above 50 are capped before any chance is computed.
        if (_lootMetaLevel > 50.0f)
            _lootMetaLevel = 50.0f;

        // Create options if it's null
        if (_options == null)
        {
            if (useLiveEventTag)
            {
                string tag = LiveEventManager.Instance.currentEvent.GetTag();
                _options = new RandomItemOptions(Rarity.NONE, tag, tagOnly);
            }
            else
                _options = new RandomItemOptions(Rarity.NONE, itemsTag, tagOnly);
        }

        // If we need a random rarity choose one
        if (!_options.isRandomRarity && _options.rarity == Rarity.NONE)
        {
            // Rarity is rolled only when the caller neither fixed one nor rolled one already; the
            // flag lets an empty result fall back below.
            RandomRarity randomRarity = GetComponent<RandomRarity>();
            if (randomRarity != null)
            {
                _options.rarity = randomRarity.GetRarity();
                _options.isRandomRarity = true;
            }
        }

        // An options object passed in without a tag takes the table's own tag and tagOnly setting.
        if (string.IsNullOrEmpty(_options.itemsTag))
        {
            if (useLiveEventTag)
                _options.itemsTag = LiveEventManager.Instance.currentEvent.GetTag();
            else
                _options.itemsTag = itemsTag;

            _options.tagOnly = tagOnly;
        }

        List<T> filteredItems = PrepareItemList(_options,_lootMetaLevel,_filter);

        T item = null;
        item = OpenRandom(_lootMetaLevel, filteredItems, reduceChance);

        if (reduceChance && item != null)
            ReduceChance(item);
        
        // If it's a random rarity and no item was found set the rarity to NONE
        if (_options.isRandomRarity && item == null && _options.rarity != Rarity.NONE)
        {
            // With rarity NONE every rarity passes PrepareItemList, and because the flag is still
            // set the nested call skips the roll and cannot recurse again.
            _options.rarity = Rarity.NONE;
            item = RandomItem(_options,_lootMetaLevel,_filter,reduceChance);
        }

        // The caller's options object is changed in place, so the flag is cleared before it is
        // handed back.
        _options.isRandomRarity = false;

        return item;
    } 

    [MethodImpl(MethodImplOptions.NoInlining)]
    private T OpenRandom(float _var,List<T> _filteredItems,bool _reduceChance = true)
    {
        List<float> chances = new List<float>();
        List<int> sameItemQueriedCounter = new List<int>();
        float totalChance = 0;
        float fixedChance = 0;
        int allItemsQueriedCounter = 0;

        foreach (T item in _filteredItems)
        {
            int timesItemQueried = 0;
            if (GameFSM.gameData != null)
                timesItemQueried = GameFSM.gameData.FindItemPoppedCount(name, item.lootInfoPath);
                
            sameItemQueriedCounter.Add(timesItemQueried);
            allItemsQueriedCounter += timesItemQueried;
            
            float chance = 0f;
            chance = CalculateFinalChance(item,_var);
            totalChance += chance;
            chances.Add(chance);
        }
		for (int i = 0; i < _filteredItems.Count; i++)
        {
            // Weights are normalized, passed through GetDeltaData, then multiplied by one plus the
            // pops of all other entries. With pops 3 and 1 (total 4) the multipliers are 2 and 4,
            // which favors the less-popped entry.
            chances[i] = totalChance == 0 ? 0 : chances[i] / totalChance;
            chances[i] = DRAVOLIN.DeltaDataProvider.GetDeltaData(chances[i]);
            chances[i] = chances[i] * (allItemsQueriedCounter - sameItemQueriedCounter[i] + 1);
            fixedChance += chances[i];
        }

        for (int i = 0; i < _filteredItems.Count; i++)
            chances[i] = chances[i] / fixedChance;
        
        int chanceIdx = GetChanceIndex(chances);
        if (chanceIdx == -1)
            return null;

        return _filteredItems[chanceIdx];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual List<T> PrepareItemList(RandomItemOptions _options,float _lootMetalevel,Predicate<GenericLootInfo> _filter = null)
    {
        // Keeps non-null entries that accept the tag and pass the optional filter, and whose
        // rarity matches the requested one or where either side is NONE.
        List<T> items = itemList.FindAll(x => 
            x != null && 
            (_options.rarity == Rarity.NONE 
                || x.GetRarity() == Rarity.NONE 
                || x.GetRarity() == _options.rarity) && 
            (x != null && x.CompatibleWithTag(_options.itemsTag, _options.tagOnly)) &&
            (_filter == null || _filter(x)));

        return items;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void ReduceChance(GenericLootInfo _item)
    {
        if (GameFSM.gameData != null)
        {
            // The pick is keyed by this table's name and the item's path, the same key OpenRandom
            // reads back.
            GameFSM.gameData.AddItemChosen(this.name, _item.lootInfoPath);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetChanceIndex(List<float> _chances)
    {
        int chance = -1;
        float chanceSumOffset = 0f;
        float randomVal = UnityEngine.Random.value;
        // Returns the first index whose running sum reaches the drawn value, or -1 for an empty
        // list or a sum that never reaches it.
        for (int i = 0; i < _chances.Count; i++)
        {
            float chanceI = _chances[i];

            if (randomVal <= chanceI + chanceSumOffset)
            {
                chance = i;
                break;
            }

            chanceSumOffset += chanceI;
        }

        return chance;
    }
}
