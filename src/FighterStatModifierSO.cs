/*
 * Describes a fighter stat bonus whose serialized base value is scaled by the forge level. The
 * scaling uses multipliers from a ForgeWeaponSO loaded from Resources and cached statically for
 * all modifiers.
 */
using System;
using UnityEngine;

public class FighterStatModifierSO : ScriptableObject
{
	[Serializable]
	public class SerializableFighterStatModifier
	{
		public FighterStatModifierSO statModifier;

		public bool isAdditive;

		public float baseValue;

		// Kept for deserialization, which builds the modifier before filling its fields.
		public SerializableFighterStatModifier()
		{
		}

		public SerializableFighterStatModifier(FighterStatModifierSO _statModifier, float _baseValue, bool _isAdditive = true)
		{
			statModifier = _statModifier;
			baseValue = _baseValue;
			isAdditive = _isAdditive;
		}

		public StatType GetStatType()
		{
			return statModifier.fighterStat.statType;
		}

		/// <summary>
		/// Values still at their default, 0 when additive and 1 otherwise, return unchanged without
		/// loading any forge data.
		/// </summary>
		public float GetValue(int _level)
		{
			if (!IsDifferentFromDefault())
			{
				return baseValue;
			}
			if (forgeWeaponScriptableObject == null)
			{
				forgeWeaponScriptableObject = Resources.Load<ForgeWeaponSO>("ForgeWeaponsData");
				if (forgeWeaponScriptableObject == null)
				{
					return 0f;
				}
			}
			float statsMultiplier = forgeWeaponScriptableObject.GetStatsMultiplier(_level);
			float value = baseValue;
			StatType statType = GetStatType();
			if (statType == StatType.CRITICAL_CHANCES || statType == StatType.CRITICAL_DAMAGE_MULTIPLIER)
			{
				// Only the part above 1 is scaled. For example, base 1.1 with multiplier 2 gives
				// 0.1 × 2 × 1.2 + 1 = 1.24.
				value = (baseValue - 1f) * statsMultiplier * CRITICAL_FORGE_MODIFIER + 1f;
			}
			else if (isAdditive)
			{
				float levelOneMultiplier = forgeWeaponScriptableObject.GetStatsMultiplier(1);
				// If level 1's multiplier is 1.25, the threshold is 4. A base of 3 at level 2
				// becomes 5, while a base of 5 becomes statsMultiplier × 5. A level-1 multiplier
				// of exactly 1 divides by zero, giving an infinite threshold.
				float additiveThreshold = 1f / (levelOneMultiplier - 1f);
				if (baseValue < additiveThreshold)
				{
					value = baseValue + _level;
				}
				else
				{
					value = statsMultiplier * baseValue;
				}
			}
			else
			{
				value = statsMultiplier * baseValue;
			}
			return value;
		}

		public bool IsDifferentFromDefault()
		{
			if (isAdditive)
			{
				return baseValue > 0f;
			}
			return baseValue != 1f;
		}

		public void SetValueWithMultiplier(float _multiplier)
		{
			// The int cast truncates toward zero. For example, 2.5 × 3 = 7.5 is stored as 7.
			baseValue = (int)(baseValue * _multiplier);
		}
	}

	private static ForgeWeaponSO forgeWeaponScriptableObject;

	private static readonly float CRITICAL_FORGE_MODIFIER = 1.2f;

	public FighterStatSO fighterStat;
}
