/*
 * Gives MissionChestInMap its chest, fixed and random rewards, its map mission, a path id and a
 * rewards registry. A second partial declaration adds an int loot level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MissionChestInMap
{
    public ChestController chest;
    public RewardCollection[] fixedRewards;
    public MapMission mapMission;
    public string pathId;
    public RandomReward[] randomRewards;
    public RewardsRegistry rewardsRegistry;
}

partial class MissionChestInMap
{
    /// <summary>
    /// An int field, so it starts at 0 until it is set.
    /// </summary>
    public int lootMetaLevel;
}
