using UnityEngine;

namespace DRAVOLIN
{
	/// <summary>
	/// Random draws whose odds depend on the draws before them: each miss of an outcome raises its
	/// chance next time (by the DeltaDataProvider constant for its base chance) and a hit resets it,
	/// so long streaks are rarer than with plain random while the average rate stays the same. The
	/// misses are counted per key by FailCounter.
	/// </summary>
	public partial class DependentRandom : Singleton<DependentRandom>
	{
		/// <summary>The CombatRandom stream the draws come from; plain Unity random while unset.</summary>
		public static string seedID;

		/// <summary>True when the event of the given base chance (0 to 1) happens this time.</summary>
		public bool IsProcked(string key, float chance, bool moveToNextState = true)
		{
			int[] fails = FailCounter.instance.GetFailData(key, 1);
			bool procked = NextValue(key) < DeltaDataProvider.GetDeltaData(chance) * (fails[0] + 1);
			FailCounter.instance.UpdateFailData(key, procked ? 0 : -1);
			if (moveToNextState)
			{
				Serialize();
			}
			return procked;
		}

		/// <summary>Index of the outcome drawn among the weighted ones.</summary>
		public int WhatProcked(string key, float[] weights, bool moveToNextState = true)
		{
			int[] fails = FailCounter.instance.GetFailData(key, weights.Length);
			float total = 0f;
			for (int i = 0; i < weights.Length; i++)
			{
				total += weights[i];
			}

			float[] chances = new float[weights.Length];
			float fixedTotal = 0f;
			for (int i = 0; i < weights.Length; i++)
			{
				chances[i] = total == 0f ? 0f : DeltaDataProvider.GetDeltaData(weights[i] / total) * (fails[i] + 1);
				fixedTotal += chances[i];
			}

			float value = NextValue(key) * fixedTotal;
			int procked = weights.Length - 1;
			float sum = 0f;
			for (int i = 0; i < chances.Length; i++)
			{
				sum += chances[i];
				if (chances[i] > 0f && value <= sum)
				{
					procked = i;
					break;
				}
			}

			FailCounter.instance.UpdateFailData(key, procked);
			if (moveToNextState)
			{
				Serialize();
			}
			return procked;
		}

		/// <summary>Keeps the miss counters.</summary>
		public void Serialize()
		{
			FailCounter.instance.Serialize();
		}

		private float NextValue(string key)
		{
			if (string.IsNullOrEmpty(seedID))
			{
				return Random.value;
			}
			return CombatRandom.RandFloat(seedID, key);
		}
	}
}
