/*
 * Builds a clan-war reward chest of wood, silver and gold multiplayer tokens. Each token amount is
 * scaled by a multiplier chosen from the clan's ranking.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class OnlineClanWarResultSO : ScriptableObject
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public OnlineClanWarResultSO()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ChestReward.ChestRewardInfo GetReward(int ranking, int reward1, int reward2, int reward3)
	{
		ChestReward.ChestRewardInfo chestRewardInfo = new ChestReward.ChestRewardInfo();
		// TryAddResource receives null only when a type has no path, which none of these three
		// types lacks.
		chestRewardInfo.TryAddResource(CreateResourcePrize(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, ranking, reward1));
		chestRewardInfo.TryAddResource(CreateResourcePrize(ResourceTypes.TOKEN_MULTIPLAYER_SILVER, ranking, reward2));
		chestRewardInfo.TryAddResource(CreateResourcePrize(ResourceTypes.TOKEN_MULTIPLAYER_GOLD, ranking, reward3));
		return chestRewardInfo;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private ChestReward.ResourceAndQuantity CreateResourcePrize(ResourceTypes type, int ranking, int quantity)
	{
		float multiplierForRank = GetMultiplierForRank(ranking);
		string pathForResource = GetPathForResource(type);
		// The quantity is rounded up after scaling. For example, 10 tokens at rank 1 stay 10,
		// while other ranks use the ClanWarsManager percentages.
		quantity = Mathf.CeilToInt(quantity * multiplierForRank);
		if (string.IsNullOrEmpty(pathForResource))
		{
			return null;
		}
		ChestReward.ResourceAndQuantity resourceAndQuantity = new ChestReward.ResourceAndQuantity();
		resourceAndQuantity.reward = pathForResource;
		// Every token prize is given rarity R5 whatever the ranking.
		resourceAndQuantity.rarity = Rarity.R5;
		resourceAndQuantity.quantity = quantity;
		return resourceAndQuantity;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float GetMultiplierForRank(int ranking)
	{
		switch (ranking)
		{
		// Rank 1 gets the full amount and rank 3 gets the draw percentage. Rank 2 and any other
		// value, including 0 or negatives, get the loss percentage.
		case 1:
			return 1f;
		case 2:
			return ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_LOSS;
		case 3:
			return ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_DRAW;
		default:
			return ClanWarsManager.PERCENTAGE_OF_REWARD_WHEN_LOSS;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string GetPathForResource(ResourceTypes type)
	{
		switch (type)
		{
		case ResourceTypes.TOKEN_MULTIPLAYER_WOOD:
			return "Multiplayer Wood Token Reward";
		case ResourceTypes.TOKEN_MULTIPLAYER_SILVER:
			return "Multiplayer Silver Token Reward";
		default:
			if (type == ResourceTypes.TOKEN_MULTIPLAYER_GOLD)
			{
				return "Multiplayer Gold Token Reward";
			}
			// Types other than the three multiplayer tokens have no path, which makes
			// CreateResourcePrize return null.
			return null;
		}
	}
}
