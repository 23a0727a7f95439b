using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the list of chest rewards for the season end.
/// </summary>
public class OnlineSeasonEndSO : ScriptableObject
{
	public List<ChestReward.ChestRewardInfo> rewards;
}
