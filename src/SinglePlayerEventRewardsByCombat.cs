/*
 * Fills one reward card: it resets the reward view with an empty item list, titles the card with
 * the one-based combat number and switches the earned background and check on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class SinglePlayerEventRewardsByCombat : MonoBehaviour
{
	public void Initialize(ChestReward.ChestRewardInfo reward, int index, bool isEarned)
	{
		var items = new List<ChestReward.ItemOrLootTable>();

		m_rewards.Close();
		m_rewards.Initialize(reward, items);
		m_title.text = RebornLocalization.Get("SINGLE_PLAYER_EVENTS_COMBATS", (index + 1).ToString());

		m_earnedBg.SetActive(isEarned);
		m_earnedCheck.SetActive(isEarned);
	}
}
