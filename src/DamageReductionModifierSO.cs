/*
 * Maps a damage condition to per-level save chance multipliers. The serializable wrapper scales a
 * level's multiplier by its own base value.
 */
using System;
using UnityEngine;

public class DamageReductionModifierSO : ScriptableObject
{
	[Serializable]
	public class Level
	{
		public float chanceMultiplier;
	}

	[Serializable]
	public class DamageReductionModifierSV
	{
		public DamageReductionModifierSO damageReductionModifier;

		public float baseChanceMultiplier;

		public DamageTypes GetDamageType()
		{
			return damageReductionModifier.damageCondition.damageType;
		}

		public float GetChanceMultiplier(int _level)
		{
			Level level = damageReductionModifier.GetLevel(_level);
			if (level != null)
			{
				return level.chanceMultiplier * baseChanceMultiplier;
			}
			// A missing level yields 0 rather than failing.
			return 0f;
		}

		/// <summary>
		/// Level 0 with a multiplier of 1 and a base of 1 gives 1, which counts as no effect. An
		/// empty levels array gives 0, which counts as having a value.
		/// </summary>
		public bool HasValue()
		{
			float chanceMultiplier = GetChanceMultiplier(0);
			return chanceMultiplier != 1f;
		}
	}

	public DamageCondition damageCondition;

	public Level[] levels;

	public Level GetLevel(int _level)
	{
		if (_level < 0 || _level >= levels.Length)
		{
			return null;
		}
		return levels[_level];
	}

	public float GetChanceMultiplier(int _level)
	{
		Level level = GetLevel(_level);
		float chanceMultiplier = level.chanceMultiplier;
		return chanceMultiplier;
	}
}
