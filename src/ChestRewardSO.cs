/*
 * Asset wrapper that exposes one serialized chest reward definition.
 */
using UnityEngine;

public class ChestRewardSO : ScriptableObject
{
    [SerializeField] private ChestReward.ChestRewardInfo chestReward;

    public ChestReward.ChestRewardInfo GetChestReward()
    {
        return chestReward;
    }
}
