/*
 * Asset with an array of levels, each holding fixed rewards, random rewards and a loot meta level.
 */
using UnityEngine;

public class CityLevelUpRewardsSO : ScriptableObject {
    public Level[] levels;
    [System.Serializable]
    public class Level
    {
        
        public RewardCollection.FixedRewardArray fixedRewards;
        public RandomReward.RandomRewardArray randomRewards;
        public int lootMetaLevel;
    }
}
