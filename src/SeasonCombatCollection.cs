/*
 * Weighted pool of combat modes from which a season raffles its daily combats.
 */
using UnityEngine;

public class SeasonCombatCollection : ScriptableObject
{
	[System.Serializable]
	public class CombatAndWeight
	{
		public CombatModeSO combatMode;

		public float weight;
	}

	public CombatAndWeight[] availableCombats;
}
