/*
 * Builds a scrap reward whose quantity comes from a weighted pick over chanesAndQuantity, while
 * the reward itself comes from RandomReward over the linked loot table.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ScrapPackLootItem : DynamicCurveLootItem
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardCollectionMonobehavior InitRandomReward(int _lootMetaLevel,Rarity _rarity)
    {
        int quantity = GetQuantity();

        RandomReward randomReward = new RandomReward();
        // The requested rarity only steers the reward lookup, since the reward's rarity is then
        // overwritten with fixedRarity.
        RandomItemOptions randomItemOptions = new RandomItemOptions(_rarity,null,false);
        RewardCollectionMonobehavior reward = randomReward.GetReward(_lootMetaLevel,randomItemOptions,lootTable.gameObject);
        reward.reward.quantity = quantity;
        reward.reward.rarity = fixedRarity;
        return reward;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetQuantity()
    {
        // The weights are copied into cacheWeights on each call, so the returned index lines up
        // with chanesAndQuantity.
        cacheWeights = new float[chanesAndQuantity.Length];
        
        for (int i = 0; i < chanesAndQuantity.Length; i++)
        {
            cacheWeights[i] = chanesAndQuantity[i].weight;
        }

        int selected = DRAVOLIN.Singleton<DRAVOLIN.DependentRandom>.instance.WhatProcked("ScrapTable", cacheWeights, false);
        return chanesAndQuantity[selected].quantity;
    }
    
    /// <summary>
    /// Represent the quantity that returns depending on the weight passed.
    /// </summary>
    [Serializable]
    public class ScarpPackChancesQuantity
    {
        public float weight;
        public int quantity;
    }
}
