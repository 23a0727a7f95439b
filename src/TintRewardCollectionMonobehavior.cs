/*
 * Builds a standalone reward object that uses a random tint from m_tints, with this component's
 * quantity and rarity.
 */
using UnityEngine;

public partial class TintRewardCollectionMonobehavior : RewardCollectionMonobehavior
{
	public RewardCollectionMonobehavior GetRandomRewardCollectionMonobehaviour() {

		
		RewardCollectionMonobehavior monobehaviour = null;
		TintReward tint = null;

		if (m_tints.Length > 0)
        {
			// Null entries are redrawn up to ten more times, eleven draws in all. If every draw
			// hits null, the method returns null.
			tint = m_tints[UnityEngine.Random.Range(0, m_tints.Length)];

			int i;

			for (i = 0; tint == null && i < 10; i++) {
				tint = m_tints[UnityEngine.Random.Range(0, m_tints.Length)];
			}

			if (tint == null) {
				return null;
			}

			// A new scene object is created each call and is not parented to this one. An empty
			// m_tints returns null without creating anything.
			monobehaviour = new GameObject("Reward " + tint.name).AddComponent<RewardCollectionMonobehavior>();
			RewardCollection reward = new RewardCollection();
			reward.rewardType = tint;
			reward.quantity = this.reward.quantity;
			reward.rarity = this.reward.rarity;
			monobehaviour.reward = reward;

		}


		return monobehaviour;
	}

}
