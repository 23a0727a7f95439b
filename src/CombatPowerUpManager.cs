/*
 * Builds the power-up offer for a combat round, prices it, checks it and applies the chosen one to
 * the player's fighters. GetPowerUps returns the fixed definitions plus one random pick.
 * GetPowerUpPrice asks IsPowerUpFree, which compares the round number with the size of
 * powerUpsBuyLog. ApplyPowerUp dispatches by type, plays the sound and records the type in that
 * log, so later power-ups in the same round cost powerUpPriceWhenBuying.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;



public partial class CombatPowerUpManager : MonoBehaviour {
	public PowerUpDefinition[] fixedPowerUps;
	public GFFResourcesCollection powerUpPriceWhenBuying;
	/// <summary>
	/// One list per round, stored at index round minus one, holding the distinct types applied that
	/// round; its Count decides whether a round's power-up is free.
	/// </summary>
	public List<List<PowerUpTypes>> powerUpsBuyLog = new List<List<PowerUpTypes>>();
	public PowerUpDefinition[] randomPowerUps;

	/// <summary>
	/// Number of random slots appended after the fixed power-ups in GetPowerUps.
	/// </summary>
	public static readonly int RANDOM_POWER_UPS = 1;
	public static readonly string ALL_FIGHTERS_MAX_HEALTH_ERROR = "ALL_FIGHTERS_MAX_HEALTH_ERROR";

	[System.Serializable]
	public partial class PowerUpDefinition {
		public string titleKey;
		public Sprite sprite;
		public Sprite statIcon;
		public Color backgroundColor;
		public AudioClip powerUpSound;

		public string descriptionKey;
		public PassiveSkillSO passiveSkillForStatsPowerUps;
		public PowerUpTypes powerUpType;
		public float value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PowerUpDefinition () {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public float GetValue () {
			if (powerUpType == PowerUpTypes.Health || powerUpType == PowerUpTypes.SkillPoints) {
				return value;
			}
			// Stat types ignore value and use the base value of the first modifier from
			// GetStatsModifiers(0).
			return passiveSkillForStatsPowerUps.GetStatsModifiers (0) [0].baseValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetFormattedValue () {
			string str = null;
			if (powerUpType == PowerUpTypes.Health) {
				// Health is a fraction of max life: 0.25 shows as 25%.
				str = string.Format ("{0}%", Mathf.RoundToInt (GetValue () * 100f));			
			} else if (powerUpType == PowerUpTypes.SkillPoints) {
				str = string.Format ("+{0}", GetValue ().ToString ());			
			} else if (powerUpType == PowerUpTypes.StatMovementPoints) {
				str = string.Format ("+{0}", Mathf.RoundToInt (GetValue ()));
			} else {
				// Stat values act as multipliers: 1.15 gives (1.15 - 1) * 100 = 15, shown as +15%.
				str = string.Format ("+{0}%", Mathf.RoundToInt ((GetValue () - 1f) * 100f));
			} 
			return str;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetLocalizedDescription () {
			string description = GetFormattedValue ();
			// The formatted value is the single argument inserted into the localized description.
			string description2 = RebornLocalization.Get (descriptionKey, new string[]{ description });
			return description2;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public PowerUpDefinition[] GetPowerUps () {
		// With 3 fixed power-ups this makes 4 slots, and the random pick goes in the last one.
		int rewardsAmount = fixedPowerUps.Length + RANDOM_POWER_UPS;
		PowerUpDefinition[] rewards = new PowerUpDefinition[rewardsAmount];

		for (int j = 0; j < fixedPowerUps.Length; j++) {
			rewards [j] = fixedPowerUps [j];
		}

		// Integer Random.Range excludes the upper bound, so every index of randomPowerUps can be
		// chosen.
		int randomIndex = Random.Range (0, randomPowerUps.Length);
		rewards [rewardsAmount - RANDOM_POWER_UPS] = randomPowerUps [randomIndex];
		return rewards;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsPowerUpFree (int _roundIndex, PowerUpTypes _powerUpType) {
		bool free = false;
		// In round 1 an empty log gives 0 < 1, so the power-up is free; once round 1 is logged the
		// count is 1 and the next one costs.
		if (powerUpsBuyLog.Count < _roundIndex) {
			free = true;	
		}
		return free;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GFFResourcesCollection GetPowerUpPrice (int _roundIndex, PowerUpTypes _powerUpType) {
		if (IsPowerUpFree (_roundIndex, _powerUpType)) {
			// Null stands for no price.
			return null;
		}
		GFFResourcesCollection prices = new GFFResourcesCollection (powerUpPriceWhenBuying.type, powerUpPriceWhenBuying.quantity);
		return prices;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool CanApplyPowerUp (PowerUpDefinition _powerUpDefinition, out string _errorCode) {
		bool canApply = true;
		if (_powerUpDefinition.powerUpType == PowerUpTypes.Health) {
			canApply = CanApplyHealthPowerUp (_powerUpDefinition);
			if (canApply == false) {
				_errorCode = ALL_FIGHTERS_MAX_HEALTH_ERROR;
			} else {
				_errorCode = null;
			}
		} else {
			_errorCode = null;
		}
		return canApply;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ApplyPowerUp (int _roundIndex, PowerUpDefinition _powerUpDefinition) {
		bool applyLog = true;
		switch (_powerUpDefinition.powerUpType) {
		case PowerUpTypes.Health:
			ApplyHealthPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.SkillPoints:
			ApplySkillPointsPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.StatArmor:
			ApplySKillPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.StatDefense:
			ApplySKillPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.StatAttack:
			ApplySKillPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.StatDamage:
			ApplySKillPowerUp (_powerUpDefinition);
			break;
		case PowerUpTypes.StatMovementPoints:
			ApplySKillPowerUp (_powerUpDefinition);
			break;
		default:
			// Unhandled types skip the sound and the log, so they leave the next power-up free.
			applyLog = false;
			break;
		}

		if (applyLog) {
			SoundManager.Instance.Play2DSound (_powerUpDefinition.powerUpSound, SoundManager.SoundMangerAudiomixers.UI);

			// Rounds are 1-based: round 1 writes slot 0. Missing slots are padded with empty
			// lists, so applying in round 3 on an empty log gives a count of 3, and rounds 2 and 3
			// are then no longer free.
			int i = _roundIndex - 1;
			if (powerUpsBuyLog.Count <= i) {
				for (int j = powerUpsBuyLog.Count; j <= i; j++) {
					powerUpsBuyLog.Add (new List<PowerUpTypes> ());
				}
			}
			if (!powerUpsBuyLog [i].Contains (_powerUpDefinition.powerUpType)) {
				powerUpsBuyLog [i].Add (_powerUpDefinition.powerUpType);
			}
		}
	}


	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool CanApplyHealthPowerUp (PowerUpDefinition _powerUpDefinition) {
		AbstractFighter[] fightersPlayer = CombatManager.Instance.GetFighters (true, null, false, false);
		bool maxAllyHealth = true;
		for (int i = 0; i < fightersPlayer.Length; i++) {
			AbstractFighter fighter = fightersPlayer [i];
			if (!fighter.MyLifeModule.LifeIsMax ()) {
				maxAllyHealth = false;
				break;
			}
		}
		// True if at least one fighter is below max life; with no fighters it returns false.
		return !maxAllyHealth;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ApplyHealthPowerUp (PowerUpDefinition _powerUpDefinition) {
		AbstractFighter[] fightersPlayer = CombatManager.Instance.GetFighters (true, null, false, false);
		for (int i = 0; i < fightersPlayer.Length; i++) {
			AbstractFighter fighter = fightersPlayer [i];
			float maxLife = fightersPlayer [i].MyLifeModule.GetMaxLife ();
			// Each fighter heals by a share of their own max life: a value of 0.25 on 200 max life
			// adds 50.
			float addLifeValue = maxLife * _powerUpDefinition.GetValue ();
			fighter.MyLifeModule.AddLife (addLifeValue);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ApplySkillPointsPowerUp (PowerUpDefinition _powerUpDefinition) {
		// The float value is truncated to int, so 2.9 adds 2.
		CombatManager.Instance.skillPointsManagerPlayer.AddSkillPoints (((int)_powerUpDefinition.GetValue ()), false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ApplySKillPowerUp (PowerUpDefinition _powerUpDefinition) {
		AbstractFighter[] fightersPlayer = CombatManager.Instance.GetFighters (true, null, false, false);
		for (int i = 0; i < fightersPlayer.Length; i++) {
			AbstractFighter fighter = fightersPlayer [i];
			// Every player fighter receives the same passive skill.
			CombatManager.Instance.SkillsManager.ApplyPassiveSkill (_powerUpDefinition.passiveSkillForStatsPowerUps, fighter, null, true, false);
		}
	}
}
