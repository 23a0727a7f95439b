/*
 * Picks one reward by walking a loot-table GameObject: GetReward first checks the object for
 * components that already describe a concrete reward, and otherwise asks whichever loot-table
 * component it carries for an item and recurses into that item's GameObject until a
 * RewardCollectionMonobehavior comes back. Weapon and consumable items are cloned and wrapped in a
 * new collection whose reward type comes from static caches keyed by prefab name, kept until
 * ClearCache. As the recursion unwinds, each table level records the picked item, plus items
 * rejected for meta level, in the collection's reductionRegistry. Resource rewards update the
 * saved limiter totals in game data as soon as they are produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

// Generates one reward among the types defined in a loot table,
// instead of a set of rewards with random contents.
[System.Serializable]
public partial class RandomReward
{
    /// <summary>
    /// Caps retries when a dynamic curve table keeps returning items above the meta level; the
    /// check runs after the increment and uses greater-than, so up to 101 draws can happen.
    /// </summary>
    private static readonly int MAX_LOOPS = 100;
    public int rolls = 0;

    /// <summary>
    /// Both caches are static and keyed by prefab name, so every RandomReward instance shares them
    /// and two prefabs with the same name map to one reward object.
    /// </summary>
    private static Dictionary<string, EquipableReward> cachedRewardsForItems = new Dictionary<string, EquipableReward>();
    private static Dictionary<string, ConsumableReward> cachedRewardsForConsumables = new Dictionary<string, ConsumableReward>();

    /// <summary>
    /// Returns null when no table yields an item, or for a weapon item whose name contains
    /// TableItemNothing; _options and _filter are handed to each table's RandomItem and carried
    /// down the recursion.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardCollectionMonobehavior GetReward(int _lootMetaLevel, RandomItemOptions _options, GameObject _tableOrItem = null, Predicate<GenericLootInfo> _filter = null, bool _reduceChance = true)
    {
        // A null argument means start from this reward's own table; recursive calls pass the
        // chosen item's GameObject instead.
        if (_tableOrItem == null)
        {
            _tableOrItem = table;
        }

        RewardCollectionMonobehavior rewardCollection = _tableOrItem.GetComponent<RewardCollectionMonobehavior>();

        AutoDynamicLootItem autoDynamicLootItem = _tableOrItem.GetComponent<AutoDynamicLootItem>();
        TintRewardCollectionMonobehavior tintRewardCollectionMonobehavior = _tableOrItem.GetComponent<TintRewardCollectionMonobehavior>();

        // Only one branch of this chain runs, and its result replaces any
        // RewardCollectionMonobehavior already found on the object; that existing one is kept only
        // when an AutoDynamicLootItem is neither weapon nor consumable.
        if (autoDynamicLootItem != null)
        {
            bool isWeapon = autoDynamicLootItem.gameObject.GetComponent<EquipableItemPrefab>() != null;
            // A prefab carrying both item components is treated as a weapon.
            bool isConsumable = !isWeapon && autoDynamicLootItem.gameObject.GetComponent<ConsumableItemPrefab>() != null;

            if (isWeapon)
            {
                // This named placeholder stands for an empty roll, so the whole chain yields no
                // reward.
                if (_tableOrItem.name.Contains("TableItemNothing"))
                {
                    return null;
                }

                rewardCollection = CreateWeaponReward(autoDynamicLootItem);
            }
            else if (isConsumable)
            {
                rewardCollection = CreateConsumableReward(autoDynamicLootItem);
            }
        }
        else if (tintRewardCollectionMonobehavior != null)
        {
            rewardCollection = tintRewardCollectionMonobehavior.GetRandomRewardCollectionMonobehaviour();
        }
        else if (_tableOrItem.GetComponent<ResourcesPackLootItem>())
        {
            rewardCollection = _tableOrItem.GetComponent<ResourcesPackLootItem>().InitRandomReward(_lootMetaLevel, _options.rarity);
        }
        else if (_tableOrItem.GetComponent<ScrapPackLootItem>())
        {
            rewardCollection = _tableOrItem.GetComponent<ScrapPackLootItem>().InitRandomReward(_lootMetaLevel, _options.rarity);
        }

        // A concrete collection ends the descent; the registry is reset here so that only the
        // table levels above this leaf add entries as the recursion unwinds.
        if (rewardCollection != null)
        {
            rewardCollection.reductionRegistry = new Dictionary<string, Dictionary<string, int>>();
            SaveFilterForLimiters(rewardCollection);
            return rewardCollection;
        }

        // Holds items drawn but rejected for a meta level above _lootMetaLevel; they are still
        // counted in the registry if a reward is finally produced.
        List<GenericLootInfo> temporarilyNotValidItems = new List<GenericLootInfo>();
        GenericLootInfo itemDefinition = null;

        if (_tableOrItem.GetComponent<StaticLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<StaticLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<DynamicCurveLootTable>())
        {
            int attempts = 0;

            // Draws that are not DynamicCurveLootItem are accepted as they are, while a null draw
            // or a rejected item makes the table draw again.
            while (itemDefinition == null)
            {
                itemDefinition = _tableOrItem.GetComponent<DynamicCurveLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);

                DynamicCurveLootItem currentDynamicCurveLootItem = itemDefinition as DynamicCurveLootItem;
                if (currentDynamicCurveLootItem != null)
                {
                    // For example, an item with metaLevelLimit 5 drawn at loot meta level 3 is set
                    // aside and the table is drawn again.
                    bool itemNotValid = currentDynamicCurveLootItem.metaLevelLimit > _lootMetaLevel;

                    if (itemNotValid)
                    {
                        temporarilyNotValidItems.Add(itemDefinition);
                        itemDefinition = null;
                    }
                }

                attempts++;

                if(attempts > MAX_LOOPS)
                {
                    break;
                }
            }
        }
        else if (_tableOrItem.GetComponent<FixedLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<FixedLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoWeaponLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoWeaponLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoUtilLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoUtilLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoHelmetLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoHelmetLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoScrapLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoScrapLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<AutoConsumableLootTable>())
        {
            itemDefinition = _tableOrItem.GetComponent<AutoConsumableLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }
        else if (_tableOrItem.GetComponent<HeroTokenDinamycLootTable>() != null)
        {
            itemDefinition = _tableOrItem.GetComponent<HeroTokenDinamycLootTable>().RandomItem(_options, _lootMetaLevel, _filter, _reduceChance);
        }

        // Also reached when the object carries none of the listed table components, or when the
        // dynamic curve retries ran out.
        if (itemDefinition == null)
        {
            return null;
        }

        // _reduceChance is not passed on here, so the deeper level uses its default of true.
        rewardCollection = GetReward(_lootMetaLevel, _options, itemDefinition.gameObject, _filter);

        // Each table level adds its own entries on the way back up, so a path through two tables
        // produces entries under both table names.
        if (_reduceChance && rewardCollection != null)
        {
            AddToReductionRegistry(_tableOrItem, itemDefinition, rewardCollection);

            foreach (GenericLootInfo temporarilyNotValidItem in temporarilyNotValidItems)
            {
                AddToReductionRegistry(_tableOrItem, temporarilyNotValidItem, rewardCollection);
            }
        }

        return rewardCollection;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveFilterForLimiters(RewardCollectionMonobehavior collection)
    {
        // Only resource rewards feed the limiters; any other reward type leaves game data
        // untouched.
        ResourceReward reward = collection.reward.rewardType as ResourceReward;

        if (reward == null)
        {
            return;
        }

        switch (reward.resourceType)
        {
            // Hard coin keeps one running total, while every other resource type gets a
            // tokensOnLimit entry that is created on first use and added to afterwards.
            case ResourceTypes.HARD_COIN:
                GameFSM.gameData.hardCoinEarnedSinceLimiterReset += collection.reward.quantity;
                // The game is saved right after each update, so every resource reward produced
                // triggers a save.
                SaveGameManager.Instance.SaveGame();
                break;
            default:
                if (!GameFSM.gameData.tokensOnLimit.ContainsKey(reward.resourceType))
                {
                    LimiterResourceData data = new LimiterResourceData();
                    data.quantity = collection.reward.quantity;
                    GameFSM.gameData.tokensOnLimit.Add(reward.resourceType, data);
                }
                else
                {
                    GameFSM.gameData.tokensOnLimit[reward.resourceType].quantity += collection.reward.quantity;
                }

                SaveGameManager.Instance.SaveGame();
                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private RewardCollectionMonobehavior CreateWeaponReward(AutoDynamicLootItem _weapon)
    {
        // The prefab is cloned before the component is added, so the shared prefab is not changed
        // and the returned collection lives on the clone.
        _weapon = UnityEngine.Object.Instantiate(_weapon);
        RewardCollectionMonobehavior rewardCollection = _weapon.gameObject.AddComponent<RewardCollectionMonobehavior>();
        EquipableItemPrefab equipableItemPrefab = _weapon.GetComponent<EquipableItemPrefab>();

        rewardCollection.reward = new RewardCollection();
        // The reward type object is shared through the cache, while rarity and a quantity of 1 are
        // set on this collection only.
        rewardCollection.reward.rewardType = LoadEquipableReward(equipableItemPrefab);
        rewardCollection.reward.rarity = equipableItemPrefab.equipmentInfo.rarity;
        rewardCollection.reward.quantity = 1;

        return rewardCollection;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private RewardCollectionMonobehavior CreateConsumableReward(AutoDynamicLootItem _consumable)
    {
        _consumable = UnityEngine.Object.Instantiate(_consumable);
        RewardCollectionMonobehavior rewardCollection = _consumable.gameObject.AddComponent<RewardCollectionMonobehavior>();
        ConsumableItemPrefab consumableItemPrefab = _consumable.GetComponent<ConsumableItemPrefab>();
        rewardCollection.reward = new RewardCollection();
        rewardCollection.reward.rewardType = LoadConsumableReward(consumableItemPrefab);
        // Rarity comes from the consumable's definition rather than from a field on the prefab.
        ConsumableItemDefinition consumableItemDefinition = consumableItemPrefab.GetConsumableItemDefinition();
        rewardCollection.reward.rarity = consumableItemDefinition.rarity;

        rewardCollection.reward.quantity = 1;

        return rewardCollection;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddToReductionRegistry(GameObject _object, GenericLootInfo _itemDefinition, RewardCollectionMonobehavior _collection)
    {
        // The registry maps table object name to item lootInfoPath to a count; adding the same
        // path twice under one table name leaves a count of 2.
        if (!_collection.reductionRegistry.ContainsKey(_object.name))
        {
            _collection.reductionRegistry.Add(_object.name, new Dictionary<string, int>());
        }

        if (!_collection.reductionRegistry[_object.name].ContainsKey(_itemDefinition.lootInfoPath))
        {
            _collection.reductionRegistry[_object.name].Add(_itemDefinition.lootInfoPath, 1);
        }
        else
        {
            _collection.reductionRegistry[_object.name][_itemDefinition.lootInfoPath] += 1;
        }
    }

    /// <summary>
    /// Creates and caches a ScriptableObject on the first request for a prefab name and returns
    /// that same object afterwards, so the first prefab seen with a name decides itemPrefab.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EquipableReward LoadEquipableReward(EquipableItemPrefab _equipableItemPrefab)
    {
        EquipableReward cachedReward;

        if (cachedRewardsForItems != null && cachedRewardsForItems.ContainsKey(_equipableItemPrefab.name))
        {
            cachedReward = cachedRewardsForItems[_equipableItemPrefab.name];
        }
        else
        {
            cachedReward = ScriptableObject.CreateInstance<EquipableReward>();
            cachedReward.itemPrefab = _equipableItemPrefab;
            cachedReward.name = _equipableItemPrefab.name;
            cachedRewardsForItems.Add(_equipableItemPrefab.name, cachedReward);
        }

        return cachedReward;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ConsumableReward LoadConsumableReward(ConsumableItemPrefab _equipableItemPrefab)
    {
        ConsumableReward cachedReward;

        if (cachedRewardsForConsumables.ContainsKey(_equipableItemPrefab.name))
        {
            cachedReward = cachedRewardsForConsumables[_equipableItemPrefab.name];
        }
        else
        {
            cachedReward = ScriptableObject.CreateInstance<ConsumableReward>();
            cachedReward.itemPrefab = _equipableItemPrefab;
            cachedReward.name = _equipableItemPrefab.name;
            cachedRewardsForConsumables.Add(_equipableItemPrefab.name, cachedReward);
        }

        return cachedReward;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ClearCache()
    {
        cachedRewardsForItems.Clear();
        cachedRewardsForConsumables.Clear();
    }

    [Serializable]
    public class RandomRewardArray
    {
        public RandomReward[] array;
    }
}
