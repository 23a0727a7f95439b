/*
 * Asset table with one entry per level, each holding a metalevel reward, fixed rewards and
 * resource costs for random missions.
 */
using System;
using UnityEngine;

public class RewardsAndCostsForRandomMissions : ScriptableObject
{
    [Serializable]
    public class Level
    {
        public int metalevelReward;
        public RewardCollection.FixedRewardArray fixedRewards;
        public GFFResourcesCollection costs;
    }

    public Level[] levels;
}
