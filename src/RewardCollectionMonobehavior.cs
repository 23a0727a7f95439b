/*
 * Loot item wrapping one RewardCollection: applies it under a given context and reports its
 * rarity.
 */
using UnityEngine;

public partial class RewardCollectionMonobehavior : AbstractLootItem
{
    public RewardCollection reward;

    public void ApplyReward(string _context)
    {
        reward.ApplyReward(_context, false, null);
    }

    public override Rarity GetRarity()
    {
        return reward.rarity;
    }
}
