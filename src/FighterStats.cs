/*
 * Tracks a fighter's numeric stats and per-damage-type reduction chances, building them from
 * serialized base definitions and then layering additive and multiplicative modifiers on top.
 * Initialize fills two dictionaries, one keyed by stat type and one by damage type. Every lookup
 * or modifier call first runs a check that initializes in debug mode if Initialize was never
 * called. Registering or unregistering a modifier changes an entry in place and raises a change
 * event with the old total, but only when the total actually changed. Power is the sum of weighted
 * deviations of five stats from fixed reference values, optionally scaled by an elo factor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class FighterStats {
	[Serializable]
	public partial class StatEntry {
        /// <summary>
        /// Clean runs last so a new entry starts with additive 0 and multiplier 1, making its total
        /// equal to the base value.
        /// </summary>
        public StatEntry(float _baseValue, FighterStatSO _stat)
        {
            BaseValue = _baseValue;
            Stat = _stat;
            Clean();
        }

		public float Additive { get; private set; }

		public float Multiplier { get; private set; }

		public float BaseValue { get; private set; }

		public FighterStatSO Stat { get; private set; }

		/// <summary>
		/// Additive modifiers apply before the multiplier: base 100, additive 20 and multiplier 1.5
		/// give (100 + 20) * 1.5 = 180.
		/// </summary>
		public float GetTotalValue() { return (BaseValue + Additive) * Multiplier; }

		/// <summary>
		/// Floors rather than rounds, so 12.9 becomes 12 and -0.5 becomes -1.
		/// </summary>
		public int GetTotalIntValue() { return Mathf.FloorToInt(GetTotalValue()); }

		public void AddAdditiveModifier(float _value) { Additive += _value; }

        /// <summary>
        /// Replaces the accumulated additive outright instead of adding to it; the overwrite path
        /// of the public ModifyStat uses this.
        /// </summary>
        public void AdditiveModifier(float _value)
        {
            Additive = _value;
        }

		/// <summary>
		/// Stacked multipliers compound: registering 1.2 twice yields 1.44, not 1.4.
		/// </summary>
		public void AddMultiplicativeModifier(float _value) {
			Multiplier *= _value;
		}

        public void MultiplicativeModifier(float _value)
        {
            Multiplier = _value;
        }

        /// <summary>
        /// The modifier's value depends on the level passed, so RemoveModifier must get the same
        /// level for the change to cancel.
        /// </summary>
        public void AddModifier( FighterStatModifierSO.SerializableFighterStatModifier _statModifier, int _level )
        {
            float modifier = _statModifier.GetValue(_level);

            if ( _statModifier.isAdditive )
            {
                AddAdditiveModifier(modifier);
            }
            else
            {
                AddMultiplicativeModifier(modifier);
            }
        }

        /// <summary>
        /// Undoes AddModifier by subtracting the additive value or multiplying by the reciprocal;
        /// for example, a 1.25 multiplier is removed by multiplying by 0.8.
        /// </summary>
        public void RemoveModifier( FighterStatModifierSO.SerializableFighterStatModifier _statModifier, int _level )
        {
            float modifier = _statModifier.GetValue(_level);

            if ( _statModifier.isAdditive )
            {
                AddAdditiveModifier(-modifier);
            }
            else
            {
                AddMultiplicativeModifier(1f / modifier);
            }
        }

        /// <summary>
        /// Sets the base value without touching modifiers and without raising OnStatChanged.
        /// </summary>
        public void HackBaseValue( float _value )
        {
            BaseValue = _value;
        }

		public override string ToString( ) {
			return string.Format("[StatEntry: {0} = {1}]", Stat.statType, GetTotalValue());
		}

        /// <summary>
        /// Resets only the modifiers; BaseValue is kept.
        /// </summary>
        public void Clean()
        {
            Multiplier = 1f;
            Additive = 0f;
        }
	}


	/// <summary>
	/// Raised by both ModifyStat overloads after the entry is updated, passing the entry and its
	/// total before the change.
	/// </summary>
	public event StatChangedHandler OnStatChanged;

	public delegate void StatChangedHandler( StatEntry _statEntry, float _oldValue );

	[Serializable]
	public partial class DamageReductionEntry {
        /// <summary>
        /// The chance multiplier starts at 1, so the total chance equals the base chance until
        /// modifiers are added.
        /// </summary>
        public DamageReductionEntry(float _baseChance, DamageReductionModifierSO _damageReduction)
        {
            BaseChance = _baseChance;
            DamageReduction = _damageReduction;
            Clean();
        }

		public float ChanceMultiplier { get; private set; }

		public float BaseChance { get; private set; }

        public DamageReductionModifierSO DamageReduction { get; private set; }

        public float GetTotalChanceMultiplier()
        {
            return BaseChance * ChanceMultiplier;
        }

        /// <summary>
        /// When the multiplier is exactly 0, the incoming value is added rather than multiplied, so
        /// it takes the new value instead of staying 0; for example, 0 followed by 1.5 gives 1.5.
        /// </summary>
        public void AddMultiplicativeModifier(float _value)
        {
            if ( ChanceMultiplier == 0f )
            {
                ChanceMultiplier += _value;
                return;
            }

            ChanceMultiplier *= _value;
        }

        public void AddModifier( DamageReductionModifierSO.DamageReductionModifierSV _damageModifier, int _level )
        {
            float value = _damageModifier.GetChanceMultiplier(_level);

            AddMultiplicativeModifier(value);
        }

        /// <summary>
        /// Multiplies by the reciprocal of the level's chance multiplier, reversing a matching
        /// AddModifier.
        /// </summary>
        public void RemoveModifier( DamageReductionModifierSO.DamageReductionModifierSV _damageModidier, int _level )
        {
            float value = _damageModidier.GetChanceMultiplier(_level);

            AddMultiplicativeModifier(1f / value);
        }

        public void HackBaseValue( float _value )
        {
            BaseChance = _value;
        }

        public override string ToString()
        {
            return string.Format("[StatEntry: {0} = {1}]", DamageReduction.damageCondition.damageType, GetTotalChanceMultiplier());
        }

        public void Clean()
        {
            ChanceMultiplier = 1f;
        }

        public DamageTypes GetDamageType()
        {
            return DamageReduction.damageCondition.damageType;
        }
    }

    /// <summary>
    /// Raised by ModifyDamageReduction only when the total chance multiplier changed, passing the
    /// previous total.
    /// </summary>
    public event DamageReductionCHangedHandler OnDamageReductionChanged;

    public delegate void DamageReductionCHangedHandler( DamageReductionEntry _damageReductionEntry, float _oldValue );

    /// <summary>
    /// Zero leaves power unaffected by elo, because GetPower applies this only when it is positive
    /// and outside 0.99 to 1.01.
    /// </summary>
    private float m_eloModifier;
    public float EloModifier
    {
        get { return m_eloModifier; }
        set { m_eloModifier = value; }
    }



    /// <summary>
    /// Source definitions: Initialize turns each into a StatEntry, and GetBaseStat searches them
    /// for the class modifier.
    /// </summary>
    public FighterStatSO.SerializableFighterStat[]	baseStats;
    protected Dictionary<StatType, StatEntry> statEntries;

    public DamageReductionModifierSO.DamageReductionModifierSV[] baseDamageReductions;
    protected Dictionary<DamageTypes, DamageReductionEntry> damageReductionEntries;

    private int level;
	private int maxLevel;
	private float progress;
	private float metaLevelTweak;

	/// <summary>
	/// A value of -1 for level and progress marks the stats as uninitialized; IsInitialized tests
	/// these sentinels.
	/// </summary>
	public FighterStats( ) {
		statEntries = new Dictionary<StatType, StatEntry>();
		damageReductionEntries = new Dictionary<DamageTypes, DamageReductionEntry>();
		level = -1;
		progress = -1.0f;
	}

	/// <summary>
	/// Sets the order of summation in GetPowerFloat. Every type listed here needs a key in
	/// statentryInitialBaseValues and a stat entry, or the power lookup throws.
	/// </summary>
	static readonly StatType[] STATS_FOR_POWER = { StatType.ATTACK, StatType.DEFENSE, StatType.ARMOR, StatType.HEALTH, StatType.DAMAGE };

	/// <summary>
	/// Reference values subtracted from each stat when computing power, so a stat sitting exactly
	/// at its reference contributes nothing.
	/// </summary>
	static readonly Dictionary<StatType, float> statentryInitialBaseValues = new Dictionary<StatType, float> {
		{ StatType.ATTACK, 100 },
		{ StatType.DEFENSE, 100 },
		{ StatType.ARMOR, 50 },
		{ StatType.HEALTH, 500 },
		{ StatType.DAMAGE, 100 },
	};


	/// <summary>
	/// This public entry always computes real values; debug values are reached only through the
	/// initialization done by the check methods.
	/// </summary>
	public void Initialize( int _level, int _maxLevel, float _progress, float _metalevelTweak = 0.0f ) {
		Initialize(_level, _maxLevel, _progress, false, _metalevelTweak);
	}


	/// <summary>
	/// Rebuilds both dictionaries from scratch, so modifiers registered earlier are discarded.
	/// </summary>
	void Initialize( int _level, int _maxLevel, float _progress, bool _debugMode, float _metalevelTweak ) {
		level = _level;
		maxLevel = _maxLevel;
		progress = Mathf.Clamp01(_progress);

		metaLevelTweak = _metalevelTweak;

        // Clearing first makes repeated Initialize calls replace entries rather than duplicate
        // them.
        statEntries.Clear();
        damageReductionEntries.Clear();

        FighterStatSO.SerializableFighterStat[] stats = baseStats;

        for ( int i = 0; i < stats.Length; i++ ) {
			FighterStatSO.SerializableFighterStat statSerialized = stats[i];

			if ( statSerialized == null ) {
				continue;
			}

			if ( statSerialized.stat == null ) {
				continue;
			}

			// The first definition of a stat type wins, and later duplicates are ignored.
			if ( statEntries.ContainsKey(statSerialized.stat.statType) ) {	
				continue;
			}

			float value = 0.0f;

			// Debug mode ignores level and progress and takes each stat's debug value.
			if ( !_debugMode ) {
				value = statSerialized.GetValue(_level, _progress, _metalevelTweak);
			} else {
				value = statSerialized.GetDebugValue();
			}

			statEntries.Add(statSerialized.stat.statType, new StatEntry(value, statSerialized.stat));
		}

        // Damage reductions are optional; the stats are already built when this returns early.
        if ( baseDamageReductions == null )
        {
            return;
        }

        DamageReductionModifierSO.DamageReductionModifierSV[] reductions = baseDamageReductions;

        for ( int i = 0; i < reductions.Length; i++ )
        {
            DamageReductionModifierSO.DamageReductionModifierSV dr = reductions[i];

            if ( dr == null )
            {
                continue;
            }

            if ( damageReductionEntries.ContainsKey(dr.GetDamageType()) )
            {
                continue;
            }

            // The base chance is read at modifier level 0, independent of the fighter's level.
            float chanceMultiplier = dr.GetChanceMultiplier(0);

            damageReductionEntries.Add(dr.GetDamageType(), new DamageReductionEntry(chanceMultiplier, dr.damageReductionModifier));
        }
    }

	public bool IsInitialized() {
		// Initialize clamps progress to 0..1, so after it runs this is false only when the level
		// given was -1.
		return level != -1 && progress != -1.0f;
	}

	public int GetPower( bool _realPower = false ) {
		float finalPower = GetPowerFloat(_realPower);

		// The float sum is clamped to at least 5 before rounding, so a sum of -40 reports 5 and
		// 123.6 reports 124.
		return Mathf.RoundToInt(Mathf.Clamp(finalPower, 5, int.MaxValue));
	}

    public float GetPowerFloat( bool _realPower = false)
    {
        // Starts from 100, and each stat in STATS_FOR_POWER adds its weighted deviation from its
        // reference value.
        float finalPower = 100f;

        StatType[] stats = STATS_FOR_POWER;

        for ( int i = 0; i < stats.Length; i++ ) {
            StatType s = stats[i];

            finalPower = GetPower(finalPower, s, _realPower);
        }

        return finalPower;
    }
		
	/// <summary>
	/// Returns the accumulated power plus this stat's share, (current / classModifier - reference)
	/// * powerWeight. Example: ATTACK with total 150, class modifier 1, reference 100 and weight
	/// 0.5 adds 25, so 100 becomes 125.
	/// </summary>
	public float GetPower(float _accumulated, StatType _statType, bool _realPower) {

        StatEntry se = GetStat(_statType);

        FighterStatSO.SerializableFighterStat baseStat = GetBaseStat(_statType);

        float unmodifiedStatValue = statentryInitialBaseValues[_statType];

        float power = unmodifiedStatValue;

        // Real power skips the class modifier and the elo adjustment and measures the stat as it
        // stands.
        float statModifier = _realPower ? 1f : baseStat.modiferByClass;

        float statWeight = se.Stat.powerWeight;

        float currentStat = se.GetTotalValue();

        if ( !_realPower && m_eloModifier > 0f )
        {
            // A modifier within 1% of 1 is treated as neutral and skipped.
            if ( m_eloModifier < 0.99f || m_eloModifier > 1.01f )
            {
                float statAffection = FighterManager.Instance.GetEloStatWeight(_statType);

                // Blends toward the elo modifier by the stat's elo weight: elo 1.2 with weight 0.5
                // gives 1.1, so a stat of 150 counts as about 136.4.
                float actualModifier = Mathf.Lerp(1f, m_eloModifier, statAffection);

                currentStat /= actualModifier;
            }
        }

        float thisStatPower = ( currentStat / statModifier - power ) * statWeight;

        return _accumulated + thisStatPower;
    }

	/// <summary>
	/// Builds new base stat definitions and new entries. The referenced stat assets and the damage
	/// reduction array elements are shared with the source.
	/// </summary>
	public FighterStats Clone( ) {
		FighterStats a = new FighterStats();

		a.metaLevelTweak = metaLevelTweak;

		a.baseStats = new FighterStatSO.SerializableFighterStat[baseStats.Length];

		for ( int i = 0; i < a.baseStats.Length; i++ ) {
			a.baseStats[i] = new FighterStatSO.SerializableFighterStat();
			a.baseStats[i].defaultValue = baseStats[i].defaultValue;
			a.baseStats[i].forceDebug = baseStats[i].forceDebug;
			a.baseStats[i].modiferByClass = baseStats[i].modiferByClass;
			a.baseStats[i].stat = baseStats[i].stat;
		}

        // A fresh entry has multiplier 1 and additive 0, so applying the source's values
        // reproduces its modifiers exactly.
        foreach (KeyValuePair<StatType, StatEntry> s in statEntries)
        {
            StatEntry se = new StatEntry(s.Value.BaseValue, s.Value.Stat);
            se.AddMultiplicativeModifier(s.Value.Multiplier);
            se.AddAdditiveModifier(s.Value.Additive);

            a.statEntries.Add(s.Key, se);
        }

        if ( baseDamageReductions != null )
        {
            a.baseDamageReductions = new DamageReductionModifierSO.DamageReductionModifierSV[baseDamageReductions.Length];

            Array.Copy(baseDamageReductions, a.baseDamageReductions, baseDamageReductions.Length);
        }

        foreach (KeyValuePair<DamageTypes, DamageReductionEntry> dr in damageReductionEntries)
        {
            // The clone's base chance is the source's total, and its multiplier is reset to 1, so
            // totals match while base and multiplier are folded together.
            a.damageReductionEntries.Add(dr.Key, new DamageReductionEntry(dr.Value.GetTotalChanceMultiplier(), dr.Value.DamageReduction));
        }


        a.level = level;
		a.maxLevel = maxLevel;
		a.progress = progress;

		return a;
	}

	public int GetLevel( ) {
		return level;
	}

	public int GetMaxLevel( ) {
		return maxLevel;
	}

	public float GetProgress( ) {
		return progress;
	}

	public float GetMetaLevelTweak( ) {
		return metaLevelTweak;
	}

    public void RegisterStatModifier( FighterStatModifierSO.SerializableFighterStatModifier _modifier, int _modifierLevel )
    {
        ModifyStat(_modifier, _modifierLevel, true);
    }

    /// <summary>
    /// Applies each modifier in list order at the same level, and each one may raise its own
    /// OnStatChanged.
    /// </summary>
    public void RegisterStatsModifiers( List<FighterStatModifierSO.SerializableFighterStatModifier> _modifiers, int _modifierLevel )
    {
        foreach ( FighterStatModifierSO.SerializableFighterStatModifier sm in _modifiers )
        {
            RegisterStatModifier(sm, _modifierLevel);
        }
    }

    /// <summary>
    /// Unknown stat types are ignored. With _overwrite, the quantity replaces the additive or
    /// multiplier; otherwise it is added or multiplied in. Example: overwriting the multiplier with
    /// 2 on base 100 with additive 10 gives 220.
    /// </summary>
    public void ModifyStat( StatType _statType, float _quantity, bool _isAdditive = false, bool _overwrite = false )
    {
        if ( !CommonStatChecks(_statType) )
        {  
            return;
        }

        StatEntry se = statEntries[_statType];

        float oldValue = se.GetTotalValue();
        
        if ( _overwrite )
        {
            if ( _isAdditive )
            {
                se.AdditiveModifier(_quantity);
            }
            else
            {
                se.MultiplicativeModifier(_quantity);
            }
        }else
        {
            if ( _isAdditive )
            {
                se.AddAdditiveModifier(_quantity);
            }else
            {
                se.AddMultiplicativeModifier(_quantity);
            }
        }

        // No event is raised when the total is unchanged, for example when multiplying by 1 or
        // adding 0.
        if ( oldValue == se.GetTotalValue() || OnStatChanged == null )
        {
            return;
        }

        OnStatChanged(se, oldValue);
    }

    public void UnregisterStatModifier( FighterStatModifierSO.SerializableFighterStatModifier _modifier, int _modifierLevel )
    {
        ModifyStat(_modifier, _modifierLevel, false);
    }

    public void UnregisterStatsModifiers( List<FighterStatModifierSO.SerializableFighterStatModifier> _modifiers, int _modifierLevel )
    {
        foreach ( FighterStatModifierSO.SerializableFighterStatModifier sm in _modifiers )
        {
            UnregisterStatModifier(sm, _modifierLevel);
        }
    }

    /// <summary>
    /// Resets every stat's modifiers without raising OnStatChanged; base values and damage
    /// reduction entries are left unchanged.
    /// </summary>
    public void UnregisterAllStatModifiers()
    {
        foreach (KeyValuePair<StatType, StatEntry> s in statEntries)
        {
            s.Value.Clean();
        }
    }

    /// <summary>
    /// Shared by register and unregister; the modifier's own stat type selects the entry.
    /// </summary>
    void ModifyStat( FighterStatModifierSO.SerializableFighterStatModifier _modifier, int _modifierLevel, bool _register )
    {
        if ( !CommonStatChecks(_modifier.GetStatType()) )
        {
            return;
        }

        StatEntry se = statEntries[_modifier.GetStatType()];

        float oldValue = se.GetTotalValue();

        if ( _register )
        {
            se.AddModifier(_modifier, _modifierLevel);
        }
        else
        {
            se.RemoveModifier(_modifier, _modifierLevel);
        }

        if ( oldValue == se.GetTotalValue() )
        {
            return;
        }

        if ( OnStatChanged != null )
        {
            OnStatChanged(se, oldValue);
        }
    }

    /// <summary>
    /// Initializes in debug mode at level 0 with no level cap, so lookups made before Initialize
    /// still find entries. Returns false when the type has no entry.
    /// </summary>
    bool CommonStatChecks( StatType _type )
    {
        if ( !IsInitialized() )
        {
            Initialize(0, int.MaxValue, 0f, true, 0f);
        }

        if ( !statEntries.ContainsKey(_type) )
        {
            return false;
        }

        return true;
    }

    public StatEntry GetStat( StatType _type )
    {
        if ( !CommonStatChecks(_type) )
        {
            return null;
        }

        StatEntry res = statEntries[_type];

        return res;
    }        

    /// <summary>
    /// Linear search that returns the first definition of the type, or null when none exists.
    /// Unlike GetStat, it does not trigger initialization.
    /// </summary>
    public FighterStatSO.SerializableFighterStat GetBaseStat( StatType _type )
    {
        FighterStatSO.SerializableFighterStat action = null;

        FighterStatSO.SerializableFighterStat[] stats = baseStats;

        for ( int i = 0; i < stats.Length; i++ ) {
            FighterStatSO.SerializableFighterStat s = stats[i];

            if ( s == null ) {
                continue;
            }

            if ( s.stat == null ) {
                continue;
            }

            if ( s.stat.statType != _type ) {
                continue;
            }

            action = s;

            break;
        }

        return action;
    }

    /// <summary>
    ///     For debug purposes, like stat distribution.
    /// </summary>
    public StatEntry SampleStat(StatType _type, int _level, float _progress = -1f)
    {
        if ( !CommonStatChecks(_type) )
        {
            return null;
        }

        StatEntry se = GetStat(_type);

        // A progress of -1 means the stored progress is used.
        _progress = _progress != -1f ? _progress : progress;

        // Samples the stat definition at the requested level with no meta tweak, then copies the
        // current modifiers, so the result reflects them without changing the stored entry.
        float sampledBaseValue = se.Stat.GetValue(_level, _progress, 0f);
        StatEntry res = new StatEntry(sampledBaseValue, se.Stat);
        res.AddAdditiveModifier(se.Additive);
        res.AddMultiplicativeModifier(se.Multiplier);

        return res;
    }

    public void RegisterDamageReductionModifier( DamageReductionModifierSO.DamageReductionModifierSV _modifier, int _modifierLevel )
    {
        ModifyDamageReduction(_modifier, _modifierLevel, true);
    }

    public void RegisterDamageReductionModifiers( List<DamageReductionModifierSO.DamageReductionModifierSV> _modifiers, int _modifierLevel )
    {
        foreach ( DamageReductionModifierSO.DamageReductionModifierSV dr in _modifiers )
        {
            RegisterDamageReductionModifier(dr, _modifierLevel);
        }
    }


    public void UnregisterDamageReductionModifier(DamageReductionModifierSO.DamageReductionModifierSV _modifier, int _modifierLevel)
    {
        ModifyDamageReduction(_modifier, _modifierLevel, false);
    }

    public void UnregisterDamageReductionModifiers(List<DamageReductionModifierSO.DamageReductionModifierSV> _modifiers, int _modifierLevel)
    {
        foreach (DamageReductionModifierSO.DamageReductionModifierSV dr in _modifiers)
        {
            UnregisterDamageReductionModifier(dr, _modifierLevel);
        }
    }

    /// <summary>
    /// Follows the stat path: unknown damage types are ignored, and the event fires only when the
    /// total changes.
    /// </summary>
    void ModifyDamageReduction( DamageReductionModifierSO.DamageReductionModifierSV _modifier, int _modifierLevel, bool _register )
    {
        if ( !CommonDamageReductionChecks(_modifier.GetDamageType()) )
        {
            return;
        }

        DamageReductionEntry dr = damageReductionEntries[_modifier.GetDamageType()];

        float oldValue = dr.GetTotalChanceMultiplier();

        if ( _register )
        {
            dr.AddModifier(_modifier, _modifierLevel);
        }
        else
        {
            dr.RemoveModifier(_modifier, _modifierLevel);
        }

        if ( oldValue == dr.GetTotalChanceMultiplier() )
        {
            return;
        }

        if ( OnDamageReductionChanged != null )
        {
            OnDamageReductionChanged(dr, oldValue);
        }
    }

    /// <summary>
    /// Performs the same debug initialization as CommonStatChecks, so either check can build both
    /// dictionaries.
    /// </summary>
    bool CommonDamageReductionChecks(DamageTypes _type)
    {
        if ( !IsInitialized() )
        {
            Initialize(0, int.MaxValue, 0f, true, 0f);
        }

        if ( !damageReductionEntries.ContainsKey(_type) )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null when the damage type has no entry.
    /// </summary>
    public DamageReductionEntry GetDamageReduction(DamageTypes _type)
    {
        if ( !CommonDamageReductionChecks(_type) )
        {
            return null;
        }

        DamageReductionEntry result = damageReductionEntries[_type];

        return result;
    }
}
