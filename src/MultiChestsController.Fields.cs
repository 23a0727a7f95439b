/*
 * Declares MultiChestsController's delegates and fields. HandleChestOpened carries a chest, its
 * reward and a key count, and HandleMultiChestsClaimed carries a saveable rewards registry. The
 * fields cover three reward lists that start empty, the chests, key counters, a loot level, rarity
 * weights, a start table, a video flag and an int array of hard-coin key costs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class MultiChestsController
{
    public delegate void HandleChestOpened(ChestController _chest, RewardCollection _reward, int _keys);
    public delegate void HandleMultiChestsClaimed(RewardsRegistry.SaveableRegistry _rewardsRegistry);
}

partial class MultiChestsController
{
    public List<RewardCollectionMonobehavior> allRewards = new List<RewardCollectionMonobehavior>();
    public int chestCount;
    public ChestController[] chests;
    public int initialKeys;
    public int lootMetalevel;
    public List<RewardCollectionMonobehavior> matchRewards = new List<RewardCollectionMonobehavior>();
    public List<RewardCollectionMonobehavior> pendingRewards = new List<RewardCollectionMonobehavior>();
    public RewardsRarityWeightsSO rewardsRarityWeights;
    public RandomReward startTable;
    public int usedKeys;
    public bool videoWatched;
}

partial class MultiChestsController
{
    public int[] buyKeysHardCoinCost;
}
