/*
 * Turns a clan's season-end rank and a player's rank inside that clan into a hard-coin chest
 * reward. The clan pot comes from the rewards list, and the player's share of it comes from the
 * weights array.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class OnlineClanSeasonEndSO : ScriptableObject
{
	public List<ChestReward.ChestRewardInfo> rewards;

	public float[] weights;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ChestReward.ChestRewardInfo GetReward(int _clanPosition, int _playerPositionInClan)
	{
		ChestReward.ChestRewardInfo chestRewardInfo = new ChestReward.ChestRewardInfo();
		chestRewardInfo.hardCoinsContent = GetAmountOfRewardByUser(_clanPosition, _playerPositionInClan);
		return chestRewardInfo;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetAmountOfReward(int _position)
	{
		return rewards[_position].hardCoinsContent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetAmountOfRewardByUser(int _clanposition, int _userPosition)
	{
		float coins = 0f;
		// Clan positions start at 1, so position 1 reads rewards[0]. This read happens before the
		// Clan.Current check, so the index must be valid even when the result is 0.
		int amountOfReward = GetAmountOfReward(_clanposition - 1);
		float playerWeight;
		float weightSum;
		if (Clan.Current != null)
		{
			playerWeight = GetPlayerWeightByPosition(_userPosition);
			weightSum = 0f;
			foreach (float weight in weights)
			{
				weightSum += weight;
			}
			// Example: with a pot of 1000, weights {5,4,3,2,1} (sum 15) and user position 15
			// (weight 4), the share is 4/15/10 ≈ 0.0267, giving 26.67 coins, which rounds up to
			// 27.
			float share = playerWeight / weightSum / 10f;
			coins = amountOfReward * share;
		}
		else
		{
			coins = 0f;
		}
		return Mathf.CeilToInt(coins);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetPlayerWeightByPosition(float _userPosition)
	{
		// Positions of 0 or below, and above 50, keep a weight of 1. Positions 1–50 fall into
		// bands of ten, so weights needs at least five entries.
		float result = 1f;
		if (_userPosition > 0f)
		{
			if (_userPosition <= 10f)
			{
				result = weights[0];
			}
			else if (_userPosition > 10f && _userPosition <= 20f)
			{
				result = weights[1];
			}
			else if (_userPosition > 20f && _userPosition <= 30f)
			{
				result = weights[2];
			}
			else if (_userPosition > 30f && _userPosition <= 40f)
			{
				result = weights[3];
			}
			else if (_userPosition > 40f && _userPosition <= 50f)
			{
				result = weights[4];
			}
		}
		else
		{
			result = 1f;
		}
		return result;
	}
}
