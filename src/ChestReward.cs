/*
 * Holds serializable chest reward data: entries naming an item or loot-table path with a quantity
 * or roll count and rarity, resource entries, and a container that groups them into random,
 * guaranteed, highlighted and fixed lists next to coin and wildcard counts. AreValid checks that
 * referenced paths resolve through Resources.Load or the consumable and equipable managers.
 * TryAddResource appends resource entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestReward
{
    [Serializable]
    public class ItemOrLootTable
    {
        public int quantityOrRolls;
        public string itemOrPath;
        public Rarity rarity;
    }

    [Serializable]
    public class ResourceAndQuantity
    {
        public int quantity;
        public string reward;
        public Rarity rarity;
    }

    [Serializable]
    public class ChestRewardInfo
    {
        public int hardCoinsContent;
        public int guaranteeCustomizationWildCard;
        public int guaranteeForgeWildCards;
        public List<ItemOrLootTable> ramdomContent = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> guaranteeEquipable = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> guaranteeStatues = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> guaranteeForgeStone = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> guaranteeConsumables = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> guaranteeBoosters = new List<ItemOrLootTable>();
        public List<ResourceAndQuantity> guaranteeResources = new List<ResourceAndQuantity>();
        public List<ItemOrLootTable> highlightedItem = new List<ItemOrLootTable>();
        public List<ItemOrLootTable> fixedItems = new List<ItemOrLootTable>();

        /// <summary>
        /// Checks random content, resources, consumables, boosters, statues, equipables, forge
        /// stones and fixed items. A failure only clears the flag, so every entry is still loaded
        /// or created after the result turns false. Empty lists pass, so a reward with every list
        /// empty is valid.
        /// </summary>
        public bool AreValid()
        {
            var result = true;
            foreach (var item in ramdomContent)
            {
                // Random entries only need some GameObject asset at the path, whatever components
                // it carries.
                if (Resources.Load<GameObject>(item.itemOrPath) == null)
                    result = false;
            }

            foreach (var resource in guaranteeResources)
            {
                var resourceReward = Resources.Load<ResourceReward>(resource.reward);

                if (resourceReward == null)
                    result = false;
            }

            foreach (var reward in guaranteeConsumables)
            {
                // Consumables and boosters are checked the same way: the string is wrapped in
                // ConsumableItemData, and its objPath is looked up in the consumable manager's
                // prefab data.
                var consumable = new ConsumableItemData(reward.itemOrPath);
                var prefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(consumable.objPath);
                if (prefab != null) continue;
                result = false;
            }

            foreach (var reward in guaranteeBoosters)
            {
                var booster = new ConsumableItemData(reward.itemOrPath);
                var prefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(booster.objPath);

                if (prefab != null) continue;

                result = false;
            }

            foreach (var reward in guaranteeStatues)
            {
                var statue = Resources.Load<StatueSO>(reward.itemOrPath);
                if (statue != null) continue;
                result = false;
            }

            foreach (var reward in guaranteeEquipable)
            {
                var equipable = Resources.Load<DynamicCurveLootItem>(reward.itemOrPath);
                if (equipable != null) continue;
                result = false;
            }

            foreach (var reward in guaranteeForgeStone)
            {
                var forge = Resources.Load<RewardSO>(reward.itemOrPath);
                if (forge == null)
                {
                    result = false;
                }
            }

            foreach (var reward in fixedItems)
            {
                // Fixed items are validated by creating a real item through the equipable manager
                // with an empty second argument; a null item marks the reward invalid.
                var itemData = new EquipableItemData(reward.itemOrPath);
                var item = GFFEquipableItemManager.Instance.CreateItem(itemData, String.Empty);
                if (item != null) continue;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A null resource is skipped, so a lookup that may return null can be passed straight in.
        /// </summary>
        public void TryAddResource(ResourceAndQuantity resource)
        {
            if (resource != null)
                guaranteeResources.Add(resource);
        }
    }
}
