/*
 * Describes a damage condition asset and its per-application serializable wrapper, which carries
 * duration, use limit, save chance and ignored attack types. The wrapper resolves saves against an
 * attacker-to-defender power curve held by FighterManager. It also merges repeated applications of
 * the same condition and tracks uses until a limit.
 */
using System;
using UnityEngine;

public partial class DamageCondition : ScriptableObject
{
	[Serializable]
	public partial class DamageConditionSerializable
	{
		public DamageConditionSerializable()
		{
		}

		public DamageConditionSerializable(DamageCondition _damageCondition)
		{
			damageCondition = _damageCondition;
		}

		public DamageCondition damageCondition;

		public float time;

		public int uses;

		[Range(0f, 1f)]
		public float chance;

		public bool targetIsExecuter;

		public AttackTypes[] ignoreAttackTypes;

		private int usesCounter;

		/// <summary>
		/// A wrapper with no asset reports a neutral 1.
		/// </summary>
		public float GetValue()
		{
			if (damageCondition != null)
			{
				return damageCondition.value;
			}
			return 1f;
		}

		public float GetTime()
		{
			return time;
		}

		public int GetUses()
		{
			return uses;
		}

		/// <summary>
		/// Worked case: chance 0.25, attacker 50, defender 100 gives ratio 0.5; if the curve
		/// returns 0.8, powerChance is 0.4, and a modifier of 1.5 gives saveChance 0.6. A defender
		/// power of zero makes the float ratio infinite, or NaN when the attacker is also zero.
		/// </summary>
		public bool DoSaveRoll(float _chanceModifier, int _defenderPower, int _attackerPower, out bool savedByFighterModifiers, out bool savedByFighterPower)
		{
			float powerRatio = (float)_attackerPower / _defenderPower;
			float curveFactor = FighterManager.Instance.saveRollChancesByPowerDifference.Evaluate(powerRatio);
			float powerChance = Mathf.Clamp01(chance * 2f * curveFactor);
			float saveChance = Mathf.Clamp01(powerChance * _chanceModifier);
			// The draw comes from CombatRandom under the class-wide seedID, labelled with this
			// call's name.
			float roll = CombatRandom.Range(seedID, 0f, 1f, "DoSaveRoll");
			savedByFighterModifiers = false;
			savedByFighterPower = false;
			if (roll < saveChance)
			{
				if (_chanceModifier == 0f)
				{
					savedByFighterModifiers = true;
				}
				else
				{
					savedByFighterPower = true;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Merging keeps the longer time, the larger use limit and the higher counter, so
		/// reapplying a condition never shortens it. The asset is only adopted when this wrapper
		/// has none.
		/// </summary>
		public void MergeWith(DamageConditionSerializable _newDamageModifier)
		{
			if (damageCondition == null)
			{
				damageCondition = _newDamageModifier.damageCondition;
			}
			time = Mathf.Max(time, _newDamageModifier.time);
			uses = Mathf.Max(uses, _newDamageModifier.uses);
			usesCounter = Mathf.Max(usesCounter, _newDamageModifier.usesCounter);
		}

		/// <summary>
		/// ignoreAttackTypes is an array, so the copy shares the same array instance with the
		/// original.
		/// </summary>
		public DamageConditionSerializable Copy()
		{
			return new DamageConditionSerializable(damageCondition)
			{
				time = time,
				uses = uses,
				usesCounter = usesCounter,
				chance = chance,
				targetIsExecuter = targetIsExecuter,
				ignoreAttackTypes = ignoreAttackTypes
			};
		}

		public void IncreasesUses()
		{
			usesCounter++;
		}

		/// <summary>
		/// A uses value of 0 means unlimited, so the limit is never reached.
		/// </summary>
		public bool MaxUsesReached()
		{
			if (uses == 0)
			{
				return false;
			}
			return usesCounter >= uses;
		}
	}

	public DamageTypes damageType;

	public GameObject damageParticles;

	public bool particleAttachToHead;

	public AbstractDamageConditionAction[] actions;

	public bool cancelOnAttacked;

	public Sprite icon;

	public FighterStatModifierSO.SerializableFighterStatModifier[] statModifiers;

	public float value;

	public static string seedID = "DamageCondition";
}
