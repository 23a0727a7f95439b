/*
 * Turns a serialized single-player event into playable matches. ConfigureEvent walks the event's
 * chained stages and, for each one, creates a SinglePlayerEventMatch, fills the fields shared by
 * every mode in ConfigureBaseMatch, then fills mode-specific data in ConfigureRandomMatch or
 * ConfigureRoundsMatch. Both mode paths build enemy setups through
 * LoadAndConfigureCombatLevelPreset, which copies or creates a CombatLevelPreset and applies
 * per-fighter overrides. Assets are read with Resources.Load through small loader methods whose
 * paths depend on the absolute flags. The configuring methods return success bools that callers
 * AND together, so a failed load marks the event as failed while configuration carries on with
 * fallbacks or null entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SinglePlayerEventConfigurator : ScriptableObject {
    /// <summary>
    /// Folder prefixes that the Load methods put in front of asset names unless the matching
    /// absolute flag is set; for example a trap preset named Spikes loads from
    /// "TrapPresets/Spikes".
    /// </summary>
    private static readonly string LOOT_TABLES_RESOURCES_FOLDER = "LootTables/InitialTable/";
    private static readonly string COMBAT_PRESETS_RESOURCES_FOLDER = "CombatPresets/Events/";
    private static readonly string TRAPS_PRESETS_RESOURCES_FOLDER = "TrapPresets/";
    private static readonly string FIGHTER_PRESETS_RESOURCES_FOLDER = "FighterPresetsForEvents/";
    private static readonly string SKIN_CONFIGS_RESOURCES_FOLDER = "SkinColorConfigs/Events/";
    /// <summary>
    /// Prefix used by LoadDifficultyCurveForRounds, which has no absolute flag, so curve names are
    /// always relative to this folder.
    /// </summary>
    private static readonly string DIFFICULTY_CURVE_RESOURCES_FOLDER = "Matches/RoundMatches/";

    /// <summary>
    /// Building name looked up in the game data by ConfigureFighterRestrictions to read the
    /// player's HQ level.
    /// </summary>
    private static readonly string HQ_BUILDING_NAME = "Headquarters";
    private static readonly int DEFAULT_FIGHTERS_QUANTITY = 3;

	/// <summary>
	/// Curve given to a rounds mode when its stage names no roundsDifficultyCurve.
	/// </summary>
	public CurveScriptableObject defaultDifficultyCurveForRonds;

    public SerializableSinglePlayerEvent serializableEventTemplate;

    /// <summary>
    /// When a flag is true, its loader uses the given name as the whole Resources path instead of
    /// prefixing the folder constant.
    /// </summary>
    public bool absoluteLootTablesFolder;
    public bool absoluteCombatresetsFolder;
    public bool absoluteTrapPresetsFolder;
    public bool absoluteFighterPresetsFolder;
    public bool absoluteSkinConfigsfolder;

	/// <summary>
	/// Builds one match per stage into chainedMatches.configuredBaseMatches and returns true only
	/// if no stage had a failed load or check. IsConfigured is set only in that case, so a partial
	/// failure leaves the array filled but the event not marked configured.
	/// </summary>
	[MethodImpl (MethodImplOptions.NoInlining)]
	public bool ConfigureEvent(SerializableSinglePlayerEvent _singlePlayerEvent, int _hqLevel) {
		bool allSuccessful = true;

		// clear and configure chained event matches array
		_singlePlayerEvent.ConfigureDates();
		// Both calls run before the stage count is taken and before the loop, which later reads
		// per-stage fields such as consecutiveStages and indexInSequence.
		_singlePlayerEvent.chainedMatches.CountAndSetConsecutiveStages();

        int stagesCount = _singlePlayerEvent.chainedMatches.GetStagesCount( false, 99999 );
        // A new array replaces any earlier one, so calling this again rebuilds every entry.
        _singlePlayerEvent.chainedMatches.configuredBaseMatches = new BaseMatch[stagesCount];

        int currentStageIndex = 0;
		while (currentStageIndex < stagesCount) {
            SerializableChainedMatch.Stage currentStage = _singlePlayerEvent.chainedMatches.stages[currentStageIndex];
            SinglePlayerEventMatch spEventMatch = null;
			bool singlePlayerMatchCreationSuccessful = true;

            // All three rounds variants share one builder; ConfigureRoundsMatch tells survival and
            // horde apart using the mode that ConfigureBaseMatch copies from the stage.
            switch ( currentStage.matchMode ) {
                case MatchMode.ROUNDS:
                    spEventMatch = 
                        CreateAndConfigureRoundsMatch( _singlePlayerEvent, currentStage, currentStageIndex, _hqLevel, out singlePlayerMatchCreationSuccessful );
                    break;
                case MatchMode.ROUNDS_SURVIVAL:
                    spEventMatch =
                        CreateAndConfigureRoundsMatch( _singlePlayerEvent, currentStage, currentStageIndex, _hqLevel, out singlePlayerMatchCreationSuccessful );
                    break;
                case MatchMode.ROUNDS_HORDE:
                    spEventMatch =
                        CreateAndConfigureRoundsMatch( _singlePlayerEvent, currentStage, currentStageIndex, _hqLevel, out singlePlayerMatchCreationSuccessful );
                    break;
                case MatchMode.RANDOM:
                    spEventMatch =
                        CreateAndConfigureRandomMatch( _singlePlayerEvent, currentStage, currentStageIndex, _hqLevel, out singlePlayerMatchCreationSuccessful );
                    break;
                case MatchMode.DEFAULT:
                    // DEFAULT is rewritten to RANDOM before building, so ConfigureBaseMatch copies
                    // RANDOM into the match's mode.
                    currentStage.matchMode = MatchMode.RANDOM;
                    spEventMatch =
                        CreateAndConfigureRandomMatch( _singlePlayerEvent, currentStage, currentStageIndex, _hqLevel, out singlePlayerMatchCreationSuccessful );
                    break;
                // Any other mode leaves a null entry in the array, and because the success flag
                // stays true it does not count as a failure.
                default:
                    break;
            }
            // A null match comes only from the default branch, so the type is set only on matches
            // that were built.
            if ( spEventMatch != null ) {
                spEventMatch.type = MatchTypes.SINGLE_PLAYER_EVENT;
            }
			// Failures are accumulated rather than returned early, so later stages are still built
			// after one fails.
			allSuccessful &= singlePlayerMatchCreationSuccessful;
            _singlePlayerEvent.chainedMatches.configuredBaseMatches[currentStageIndex] = spEventMatch;

			currentStageIndex++;
		}
        if ( allSuccessful ) {
            _singlePlayerEvent.chainedMatches.IsConfigured = true;
        }
		return allSuccessful;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    private SinglePlayerEventMatch CreateAndConfigureRandomMatch( 
            SerializableSinglePlayerEvent _singlePlayerEvent, SerializableChainedMatch.Stage _stage, int _stageIndex,
            int _hqLevel, out bool _creationSuccessful ) {
        SinglePlayerEventMatch spEventMatch = CreateSinglePlayerEventMatch( _singlePlayerEvent, _stageIndex, _stage );
        // Base configuration must run before the mode step, because ConfigureRandomMatch
        // multiplies the powerModifier that ConfigureBaseMatch sets; in the other order the base
        // value would overwrite the product.
        bool baseConfigSuccessful = ConfigureBaseMatch( _singlePlayerEvent, spEventMatch, _stage, _stageIndex );
        bool matchModeConfigSuccessful = ConfigureRandomMatch( spEventMatch, _stage, _singlePlayerEvent.eventSkinColorOverride, _hqLevel );

        // The match is returned even when a step failed, so the caller also stores partly
        // configured matches.
        _creationSuccessful = baseConfigSuccessful && matchModeConfigSuccessful;
        return spEventMatch;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    private SinglePlayerEventMatch CreateAndConfigureRoundsMatch(
            SerializableSinglePlayerEvent _singlePlayerEvent, SerializableChainedMatch.Stage _stage, int _stageIndex, 
            int _hqLevel, out bool _creationSuccessful ) {
        SinglePlayerEventMatch spEventMatch = CreateSinglePlayerEventMatch( _singlePlayerEvent, _stageIndex, _stage );
        // Same sequence as the random builder; here the mode step keeps its difficulty per round
        // instead of changing the match's powerModifier.
        bool baseConfigSuccessful = ConfigureBaseMatch( _singlePlayerEvent, spEventMatch, _stage, _stageIndex );
        bool matchModeConfigSuccessful = ConfigureRoundsMatch( spEventMatch, _stage, _singlePlayerEvent.eventSkinColorOverride, _hqLevel );

        _creationSuccessful = baseConfigSuccessful && matchModeConfigSuccessful;
        return spEventMatch;
    }

    /// <summary>
    /// Copies settings common to every mode from the stage and event onto the match. The result is
    /// false only when a named custom loot table fails to load.
    /// </summary>
    [MethodImpl (MethodImplOptions.NoInlining)]
    private bool ConfigureBaseMatch( SerializableSinglePlayerEvent _singlePlayerEvent, SinglePlayerEventMatch _spEventMatch, SerializableChainedMatch.Stage _stage, int _stageIndex ) {
        bool allSuccessful = true;

        // configure base match members from this event and stage
        _spEventMatch.skillsAIDifficultyForEnemy = _stage.aiSkillsDifficulty;
        _spEventMatch.returnMoney = true;
        _spEventMatch.recordReplay = false;
        _spEventMatch.canChangeCombatSpeed = true;
        _spEventMatch.useDifficultyBalance = _stage.useDifficultyBalance;
        _spEventMatch.difficultyBalance = _stage.difficultyBalance;

        // Stage and event tweaks combine: power multiplies and extra loot adds. For example, a
        // stage power of 1.5 and an event power of 2.0 give 3.0, and stage extra loot 2 plus event
        // extra loot 1 give 3.
        float powerTweakModifier = _stage.powerTweakModifier * _singlePlayerEvent.chainedMatches.powerTweakModifier;
        int extraLootTweakModifier = _stage.extraLootForFixedRewards + _singlePlayerEvent.chainedMatches.extraLootForFixedRewards;
        _spEventMatch.powerModifier = powerTweakModifier;
        _spEventMatch.extraFixedRewardsLootMetaLevel = extraLootTweakModifier;

        _spEventMatch.stageIndex = _stageIndex;

        _spEventMatch.type = MatchTypes.SINGLE_PLAYER_EVENT;
        _spEventMatch.mode = _stage.matchMode;
        _spEventMatch.costsArray = new BaseMatch.CostsArray[0];
        _spEventMatch.randomRewards = new List<RandomReward.RandomRewardArray>();
        _spEventMatch.multiChestsRewardProbability = 1.0f;

        // Builds one start table per named loot table, in order. A table that fails to load is
        // replaced by defaultTable and clears the success flag, so the array length always equals
        // the number of names.
        int lootTableIndex = 0;
        _spEventMatch.customStartTable = new RandomReward[ _stage.customLootTables.Length ];
        foreach ( string lootTableName in _stage.customLootTables ) {
            GameObject lootTable = LoadRandomRewardLootTable( _stage.customLootTables[ lootTableIndex ] );
            allSuccessful &= lootTable != null;
            if ( lootTable == null ) {
                lootTable = defaultTable;
            }
            _spEventMatch.customStartTable[ lootTableIndex ] = new RandomReward();
            _spEventMatch.customStartTable[ lootTableIndex ].table = lootTable;

            lootTableIndex++;
        }
        // With no names listed, the match still gets exactly one entry, pointing at defaultTable,
        // and this case is not a failure.
        if ( _spEventMatch.customStartTable.Length == 0 ) {
            _spEventMatch.customStartTable = new RandomReward[ 1 ];
            _spEventMatch.customStartTable[ 0 ] = new RandomReward();
            _spEventMatch.customStartTable[ 0 ].table = defaultTable;
        }

        _spEventMatch.fixedRewards = new List<RewardCollection.FixedRewardArray>();
        // Sets nothing and leaves the match's restrictions untouched when neither the stage nor
        // the event lists any restrictions.
        ConfigureFighterRestrictions( ref _spEventMatch, _singlePlayerEvent, _stage );

        _spEventMatch.scene = _stage.scene;
        _spEventMatch.canSurrender = true;

        return allSuccessful;
    }

    /// <summary>
    /// Builds a RandomCombatMode from the stage's first combat only, combats[0]; when the stage has
    /// no combats, only the stage-level skin, trap and event settings feed the preset.
    /// </summary>
    [MethodImpl (MethodImplOptions.NoInlining)]
    private bool ConfigureRandomMatch( SinglePlayerEventMatch _singlePlayerEventMatch, SerializableChainedMatch.Stage _stage, string _eventSkinColorConfigOverride, int _hqLevel ) {
        bool allSuccessful = true;

        // configure match mode specific members from this stage
        RandomCombatMode mode = ScriptableObject.CreateInstance<RandomCombatMode>();
        SerializableChainedMatch.StageCombat stageCombat = null;
        if ( _stage.combats != null && _stage.combats.Length > 0 ) {
            stageCombat = _stage.combats[ 0 ];
        }
        string combatPreset = null;
        ScenarioTrapPreset trapPreset = null;
        // The loop body ends in break, so it runs exactly once.
        while ( true ) {
            SerializableChainedMatch.StageFighter[] stageFighters = null;
            if ( stageCombat != null ) {
                combatPreset = stageCombat.combatPreset;

                if ( stageCombat.stageFighters != null && stageCombat.stageFighters.Length > 0 ) {
                    stageFighters = stageCombat.stageFighters;
                }
            }

            string skinColorConfigOverride = null;

            // Skin override precedence is combat first, then stage, then event; the first
            // non-empty name wins, and null means no shared override is passed on.
            if ( stageCombat != null && !string.IsNullOrEmpty( stageCombat.combatSkinConfigColorOverride ) ) {
                skinColorConfigOverride = stageCombat.combatSkinConfigColorOverride;
            }
            else if ( !string.IsNullOrEmpty( _stage.stageSkinConfigColorOverride ) ) {
                skinColorConfigOverride = _stage.stageSkinConfigColorOverride;
            }
            else if ( !string.IsNullOrEmpty( _eventSkinColorConfigOverride ) ) {
                skinColorConfigOverride = _eventSkinColorConfigOverride;
            }

            bool combatPresetConfigSuccessful = true;
            // With no combat preset name and no stage fighters, this returns null and still
            // reports success, leaving the mode without an enemies preset.
            CombatLevelPreset enemiesPreset = LoadAndConfigureCombatLevelPreset( stageFighters, combatPreset, skinColorConfigOverride, out combatPresetConfigSuccessful );
            mode.enemiesPreset = enemiesPreset;
            allSuccessful &= combatPresetConfigSuccessful;

            // A named trap preset is stored even when it loads as null or fails the compatibility
            // check against the enemies preset; both cases only clear the success flag.
            if ( !string.IsNullOrEmpty( _stage.trapPreset ) ) {
                mode.trapsPresets = new ScenarioTrapPreset[ 1 ];

                trapPreset = LoadTrapPreset( _stage.trapPreset );

                allSuccessful &= trapPreset != null;
                mode.trapsPresets[ 0 ] = trapPreset;
                if ( trapPreset != null ) {
                    if ( !CombatLevelPreset.CheckCompatibility( mode.enemiesPreset, trapPreset ) ) {
                        allSuccessful = false;
                    }
                }
            }
            break;
        }

        _singlePlayerEventMatch.combatModeSO = mode;

        // The factor is looked up from the stage's consecutive-stage count, the HQ level passed to
        // ConfigureEvent and the stage's index in its sequence. It scales the powerModifier set in
        // ConfigureBaseMatch, for example 3.0 times 1.2 gives 3.6, and unlike the rounds path it
        // is applied as returned.
        float sj = ConsecutiveMatchesTables.Instance.GetMatchDifficultyModifier( _stage.consecutiveStages,
                                                                                 _hqLevel,
                                                                                 _stage.indexInSequence );
        _singlePlayerEventMatch.powerModifier *= sj;

        return allSuccessful;
    }

    /// <summary>
    /// Builds a RoundsCombatMode with one RoundParameters per stage combat, each holding its own
    /// enemies preset, power tweak and loot tweak.
    /// </summary>
    [MethodImpl (MethodImplOptions.NoInlining)]
    private bool ConfigureRoundsMatch( SinglePlayerEventMatch _singlePlayerEventMatch, SerializableChainedMatch.Stage _stage, string _eventSkinColorConfigOverride, int _hqLevel ) {
        bool allSuccessful = true;

        // configure match mode specific members from this stage
        RoundsCombatMode mode = ScriptableObject.CreateInstance<RoundsCombatMode>();
        // The mode is attached before it is filled, so the match holds it even when a later step
        // fails.
        _singlePlayerEventMatch.combatModeSO = mode;

        // lee el initial difficulty curve
        if ( !string.IsNullOrEmpty( _stage.roundsDifficultyCurve ) ) {
            CurveScriptableObject curveForRounds = LoadDifficultyCurveForRounds( _stage.roundsDifficultyCurve );
            if ( curveForRounds == null ) {
                allSuccessful = false;
            }
            mode.difficultyCurve = curveForRounds;
        }
        else {
            mode.difficultyCurve = defaultDifficultyCurveForRonds; // default for rounds 
        }

        _singlePlayerEventMatch.giveFixedRewardsWhenLose = true;

        if ( !string.IsNullOrEmpty( _stage.trapPreset ) ) {
            mode.trapsPresets = new ScenarioTrapPreset[ 1 ];
            ScenarioTrapPreset tp = LoadTrapPreset( _stage.trapPreset );
            mode.trapsPresets[ 0 ] = tp;

            allSuccessful &= tp != null;
        }


        // Survival and horde are told apart by the match's mode, which ConfigureBaseMatch copied
        // from the stage, so that step must run first.
        if ( _singlePlayerEventMatch.mode == MatchMode.ROUNDS_SURVIVAL ) {
            mode.survival = true;
        }
        else if ( _singlePlayerEventMatch.mode == MatchMode.ROUNDS_HORDE ) {
            mode.infinite = true;
        }

        int stageCombatsLength = 0;

        // mode.rounds is allocated only when combats exist. Without combats, plain ROUNDS counts
        // as a failure, while survival and horde are accepted and mode.rounds is left as the new
        // instance had it.
        if ( _stage.combats != null && _stage.combats.Length > 0 ) {
            stageCombatsLength = _stage.combats.Length;
            mode.rounds = new RoundParameters[ stageCombatsLength ];
        }
        else {
            if ( !mode.survival && !mode.infinite ) {
                allSuccessful = false;
            }
        }

        int currentCombatIndex = 0;
        // Stops at the first combat whose preset fails, leaving that entry and every later entry
        // of mode.rounds null.
        while ( currentCombatIndex < stageCombatsLength ) {
            SerializableChainedMatch.StageCombat stageCombat = _stage.combats[ currentCombatIndex ];
            string combatPreset = stageCombat.combatPreset;
            string skinColorConfigOverride = null;
            // Same combat, stage and event precedence as in ConfigureRandomMatch.
            if ( stageCombat != null && !string.IsNullOrEmpty( stageCombat.combatSkinConfigColorOverride ) ) {
                skinColorConfigOverride = stageCombat.combatSkinConfigColorOverride;
            }
            else if ( !string.IsNullOrEmpty( _stage.stageSkinConfigColorOverride ) ) {
                skinColorConfigOverride = _stage.stageSkinConfigColorOverride;
            }
            else if ( !string.IsNullOrEmpty( _eventSkinColorConfigOverride ) ) {
                skinColorConfigOverride = _eventSkinColorConfigOverride;
            }

            bool combatPresetConfigSuccessful = true;
            CombatLevelPreset combatLevelPreset = LoadAndConfigureCombatLevelPreset( stageCombat.stageFighters, combatPreset, skinColorConfigOverride, out combatPresetConfigSuccessful );
            if ( !combatPresetConfigSuccessful ) {
                allSuccessful = false;
                break;
            }
            mode.rounds[ currentCombatIndex ] = new RoundParameters();
            mode.rounds[ currentCombatIndex ].enemiesPreset = combatLevelPreset;
            mode.rounds[ currentCombatIndex ].powerTweakModifier = stageCombat.powerTweakModifier;
            // A zero tweak is replaced by 1.0, so the round keeps its base power before the
            // difficulty factor is applied.
            if ( mode.rounds[ currentCombatIndex ].powerTweakModifier == 0 ) {
                mode.rounds[ currentCombatIndex ].powerTweakModifier = 1.0f;
            }

            // The factor is looked up with the number of combats, the HQ level and this combat's
            // index, and it is not applied when it is 0 or -1. For example, a tweak of 0 becomes
            // 1.0 and a factor of 1.25 then gives 1.25, while a factor of -1 leaves it at 1.0.
            float sj = ConsecutiveMatchesTables.Instance.GetMatchDifficultyModifier( stageCombatsLength,
                                                                                     _hqLevel,
                                                                                     currentCombatIndex );
            if ( sj != 0 && sj != -1 ) {
                mode.rounds[ currentCombatIndex ].powerTweakModifier *= sj;
            }

            mode.rounds[ currentCombatIndex ].extraLootForFixedRewards = stageCombat.lootTweakModifier;
            currentCombatIndex++;
        }
        return allSuccessful;
    }

    /// <summary>
    /// Returns a per-match CombatLevelPreset: either a copy of the named preset, or, when none is
    /// named or the load fails and stage fighters exist, a new preset with one randomly placed slot
    /// of type ALL per stage fighter. Per-fighter overrides and skin configs are applied
    /// afterwards. It returns null when there is neither a loaded preset nor any stage fighter.
    /// </summary>
    [MethodImpl (MethodImplOptions.NoInlining)]
    private CombatLevelPreset LoadAndConfigureCombatLevelPreset( SerializableChainedMatch.StageFighter[] _stageFighters, string _stageCombatPreset, string _stageSkinConfigOverride, out bool _configurationSuccessful ) {
        bool configurationSuccessful = true;

        // copy to local instance combat level preset
        CombatLevelPreset localCombatLevelPreset = null;

        if ( !string.IsNullOrEmpty( _stageCombatPreset ) ) {
            localCombatLevelPreset = LoadAndCopyCombatLevelPreset( _stageCombatPreset );
            configurationSuccessful &= localCombatLevelPreset != null;
        }

        int fightersQuantity = 0;
        // A failed named load has already cleared the success flag, and it stays cleared even when
        // a blank preset is then built from the stage fighters.
        if ( localCombatLevelPreset == null && _stageFighters != null && _stageFighters.Length > 0 ) {
            localCombatLevelPreset = ScriptableObject.CreateInstance<CombatLevelPreset>();
            localCombatLevelPreset.name = "DynamicallyCreated_CombatLevelPreset";

            // if asking for a combat with quantity but no preset, create a blank preset first
            if ( _stageFighters != null ) {
                fightersQuantity = _stageFighters.Length;
            }
            else {
                fightersQuantity = DEFAULT_FIGHTERS_QUANTITY;
            }
            localCombatLevelPreset.fighterPositions = new List<CombatLevelPreset.FighterPosition>();
            // For example, three stage fighters give three positions of type ALL, and each one
            // gets the shared skin override when one is named.
            for ( int fighterIndex = 0; fighterIndex < fightersQuantity; fighterIndex++ ) {
                localCombatLevelPreset.fighterPositions.Add( new CombatLevelPreset.FighterPosition() );
                localCombatLevelPreset.fighterPositions[ fighterIndex ].type = FighterTypes.ALL;

                if ( !string.IsNullOrEmpty( _stageSkinConfigOverride ) ) {
                    SkinConfigScriptableObject skinConfig = LoadSkinConfigForColorOverride( _stageSkinConfigOverride );
                    localCombatLevelPreset.fighterPositions[ fighterIndex ].skinColorConfigOverride = skinConfig;
                    configurationSuccessful &= skinConfig != null;
                }
            }
            localCombatLevelPreset.randomPositions = true;
        }
        else {
            if ( localCombatLevelPreset != null ) {
                // With a loaded preset, the loop below walks the preset's positions rather than
                // the stage fighter list, so stage fighters past that count are not applied.
                fightersQuantity = localCombatLevelPreset.fighterPositions.Count;
            }
        }

        for ( int fighterIndex = 0; fighterIndex < fightersQuantity; fighterIndex++ ) {
            CombatLevelPreset.FighterPosition position = localCombatLevelPreset.fighterPositions[ fighterIndex ];

            // charge data from preset if available
            SerializableChainedMatch.StageFighter stageFighter = null;
            // Overrides apply only where a stage fighter exists at the same index and has
            // useThisAndNotFromPreset set; other positions keep their preset values, apart from
            // the skin step below.
            if ( _stageFighters != null && _stageFighters.Length > fighterIndex && _stageFighters[ fighterIndex ].useThisAndNotFromPreset ) {
					stageFighter = _stageFighters[ fighterIndex ];

                // Setting the override flag with an empty or unloadable preset name counts as a
                // failure but leaves the position's current fighter preset in place.
                if (stageFighter.overrideFighterPreset) {
                    FighterPresetSO fighterPresetOverride = null;
                    if (!string.IsNullOrEmpty(stageFighter.fighterPreset)) {
                        fighterPresetOverride = LoadFighterPreset (stageFighter.fighterPreset);
                    }

                    configurationSuccessful &= fighterPresetOverride != null;

                    if (fighterPresetOverride != null) {
                        position.fighterPreset = fighterPresetOverride;
                    }
                }

                if (stageFighter.overrideFighterType) {
                    position.type = stageFighter.fighterTypeOverride;
                }

                if (stageFighter.overrideIsABoss) {
                    position.isBoss = stageFighter.isBoss;
                }

                if (stageFighter.overrideScale) {
                    position.fighterScale = stageFighter.scaleOverride;
                }

                // The skill array is replaced only when the override list is non-empty. An empty
                // skill name clears the success flag and leaves that slot null, and a name that
                // does not load as an ActiveSkillSO leaves the slot holding a null skill.
                if (stageFighter.overrideActiveSkills && stageFighter.activeSkillsOverride != null) {
                    if (stageFighter.activeSkillsOverride.Length > 0) {
                        position.activeSkills = new ActiveSkillSO.ActiveSkillSOSerializable[stageFighter.activeSkillsOverride.Length];
                        for (int skillIndex = 0; skillIndex < stageFighter.activeSkillsOverride.Length; skillIndex++) {
                            string skillName = stageFighter.activeSkillsOverride[skillIndex];
                            if (string.IsNullOrEmpty(skillName)) {
                                configurationSuccessful &= false;
                            }
                            else {
                                position.activeSkills[skillIndex] = new ActiveSkillSO.ActiveSkillSOSerializable();
                                ActiveSkillSO sk = FighterManager.Instance.LoadSkill( skillName, false ) as ActiveSkillSO;
                                configurationSuccessful &= sk != null;

                                position.activeSkills[skillIndex].skill = sk;
                                position.activeSkills[skillIndex].skillLevel = -1;
                            }
                        }
                    }
                }

                // Works the same way as the active skills, passing true to LoadSkill and casting
                // to PassiveSkillSO.
                if (stageFighter.overridePassiveSkills && stageFighter.passiveSkillsOverride != null) {
                    if (stageFighter.passiveSkillsOverride.Length > 0) {
                        position.passiveSkills = new PassiveSkillSO.PassiveSkillSOSerializable[stageFighter.passiveSkillsOverride.Length];
                        for (int skillIndex = 0; skillIndex < stageFighter.passiveSkillsOverride.Length; skillIndex++) {
                            string skillName = stageFighter.passiveSkillsOverride[skillIndex];
                            if (string.IsNullOrEmpty(skillName)) {
                                configurationSuccessful &= false;
                            }
                            else {
                                position.passiveSkills[skillIndex] = new PassiveSkillSO.PassiveSkillSOSerializable();
                                PassiveSkillSO sk = FighterManager.Instance.LoadSkill( skillName, true ) as PassiveSkillSO;
                                configurationSuccessful &= sk != null;

                                position.passiveSkills[skillIndex].skill = sk;
                                position.passiveSkills[skillIndex].skillLevel = -1;
                            }
                        }
                    }
                }

                if (stageFighter.overrideName) {
                    if (stageFighter.overrideName && !string.IsNullOrEmpty(stageFighter.nameOverride)) {
                        position.nameOverride = stageFighter.nameOverride;
                    }
                }

            }

            // The fighter's own skin override wins over the shared one passed in, which the caller
            // already resolved from combat, stage or event; when both are empty, the position's
            // skin is left unchanged.
            string fighterSkinConfigPreset = null;
            if ( stageFighter != null && stageFighter.overrideSkinColorConfig && !string.IsNullOrEmpty( stageFighter.skinConfigColorOverride ) ) {
                fighterSkinConfigPreset = stageFighter.skinConfigColorOverride;
            }
            else if ( !string.IsNullOrEmpty( _stageSkinConfigOverride ) ) {
                fighterSkinConfigPreset = _stageSkinConfigOverride;
            }
            if ( !string.IsNullOrEmpty( fighterSkinConfigPreset ) ) {
                position.skinColorConfigOverride = LoadSkinConfigForColorOverride( fighterSkinConfigPreset );
                configurationSuccessful &= position.skinColorConfigOverride != null;
            }
        }

        // set instance creation result
        _configurationSuccessful = configurationSuccessful;
        return localCombatLevelPreset;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public GameObject LoadRandomRewardLootTable( string _tableName ) {
        GameObject lootTable = null;
        string chestPath = null;
        if ( absoluteLootTablesFolder ) {
            chestPath = string.Format( "{0}", _tableName );
        } else {
            chestPath = string.Format( "{0}{1}", LOOT_TABLES_RESOURCES_FOLDER, _tableName );
        }
        lootTable = Resources.Load<GameObject>( chestPath );
        return lootTable;
    }


    [MethodImpl (MethodImplOptions.NoInlining)]
    public CombatLevelPreset LoadAndCopyCombatLevelPreset( string _combatLevelPresetName ) {
        CombatLevelPreset combatLevelPreset = null;
        string combatLevelPresetPath = null;
        // This preset path is chosen by absoluteCombatresetsFolder.
        if ( absoluteCombatresetsFolder ) {
            combatLevelPresetPath = string.Format( "{0}", _combatLevelPresetName );
        } else {
            combatLevelPresetPath = string.Format( "{0}{1}", COMBAT_PRESETS_RESOURCES_FOLDER, _combatLevelPresetName );
        }
        combatLevelPreset = Resources.Load<CombatLevelPreset>( combatLevelPresetPath );
        if ( combatLevelPreset != null ) {
            // copy CombatLevelPreset so values may be changed by code without affecting original asset
            combatLevelPreset = Instantiate<CombatLevelPreset>( combatLevelPreset );
        }
        return combatLevelPreset;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public ScenarioTrapPreset LoadTrapPreset(string _trapPresetName) {
        ScenarioTrapPreset trapsPreset;
        string fighterPresetPath = null;
        if (absoluteTrapPresetsFolder) {
            fighterPresetPath = string.Format("{0}", _trapPresetName);
        } else {
            fighterPresetPath = string.Format("{0}{1}", TRAPS_PRESETS_RESOURCES_FOLDER, _trapPresetName);
        }
        trapsPreset = Resources.Load<ScenarioTrapPreset>(fighterPresetPath);
        return trapsPreset;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public FighterPresetSO LoadFighterPreset(string _fighterPresetName) {
        FighterPresetSO fighterPreset;
        string fighterPresetPath = null;
        if (absoluteFighterPresetsFolder) {
            fighterPresetPath = string.Format("{0}", _fighterPresetName);
        } else {
            fighterPresetPath = string.Format("{0}{1}", FIGHTER_PRESETS_RESOURCES_FOLDER, _fighterPresetName);
        }
        fighterPreset = Resources.Load<FighterPresetSO>(fighterPresetPath);
        return fighterPreset;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public SkinConfigScriptableObject LoadSkinConfigForColorOverride(string _skinConfigPresetName) {
        SkinConfigScriptableObject skinConfig;
        string skinConfigPath = null;
        if (absoluteSkinConfigsfolder) {
            skinConfigPath = string.Format("{0}", _skinConfigPresetName);
        } else {
            skinConfigPath = string.Format("{0}{1}", SKIN_CONFIGS_RESOURCES_FOLDER, _skinConfigPresetName);
        }
        skinConfig = Resources.Load<SkinConfigScriptableObject>(skinConfigPath);
        return skinConfig;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public CurveScriptableObject LoadDifficultyCurveForRounds(string _difficultyCurveName) {
        CurveScriptableObject difficultyCurveForRounds;
        string difficultyCurvePath = null;
        difficultyCurvePath = string.Format("{0}{1}", DIFFICULTY_CURVE_RESOURCES_FOLDER, _difficultyCurveName);
        difficultyCurveForRounds = Resources.Load<CurveScriptableObject>(difficultyCurvePath);
        return difficultyCurveForRounds;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public void ConfigureFighterRestrictions( ref SinglePlayerEventMatch _baseMatch, SerializableSinglePlayerEvent _singlePlayerEvent, SerializableChainedMatch.Stage _stage ) {
        FighterClassRestrictionsSV[] customRestrictions = null;

        if ( _stage.fighterClassRestrictions != null && _stage.fighterClassRestrictions.Length > 0 ) {
            customRestrictions = _stage.fighterClassRestrictions;
        }
        else if ( _singlePlayerEvent.fighterClassRestrictions != null && _singlePlayerEvent.fighterClassRestrictions.Length > 0 ) {
            customRestrictions = _singlePlayerEvent.fighterClassRestrictions;
        }

        if ( customRestrictions == null ) {
            return;
        }

        // Get HQ
        int playerHqLevel = 0;
        BuildingData[] hq = GameFSM.gameData.GetBuildingsByName(HQ_BUILDING_NAME);
        if(hq != null && hq.Length > 0)
        {
            playerHqLevel = hq[0].level;
        }
        List<FighterClassRestrictionsSV> fightersRestrictions = new List<FighterClassRestrictionsSV>();

        for ( int restrictionItr = 0; restrictionItr < customRestrictions.Length; restrictionItr++ ) {
            FighterClassRestrictionsSV resItr = customRestrictions[ restrictionItr ];

            // A restriction for a type whose unlock level is above the player's HQ level is
            // dropped, while ALL is always kept. For example, with HQ level 2 a type unlocking at
            // 3 is skipped and one unlocking at 2 is kept.
            if ( resItr.fighterType != FighterTypes.ALL ) {
                int fighterLockLevel = FighterManager.Instance.GetFighterHqUnlockLevel( resItr.fighterType );

                if ( fighterLockLevel > playerHqLevel ) {
                    continue;
                }
            }

            FighterClassRestrictionsSV newRestriction = FighterClassRestrictionsSV.CreateRestriction (
                    resItr.fighterType, resItr.quantity
                );
            fightersRestrictions.Add( newRestriction );
        }

        // Every fighter type other than ALL that is not already listed, including types dropped
        // above as locked, gets an entry with quantity 0. As a result each such type appears at
        // least once, and ALL appears only if the custom list had it.
        Array types = Enum.GetValues(typeof(FighterTypes));

        for (int i = 0; i < types.Length; i++) {
            FighterTypes fighterType = (FighterTypes)types.GetValue(i);
            FighterClassRestrictionsSV newRestriction =
                FighterClassRestrictionsSV.CreateRestriction(fighterType, 0);

            if (fighterType != FighterTypes.ALL) {
                if (!fightersRestrictions.Exists(x => x.fighterType == fighterType))
                {
                    fightersRestrictions.Add(newRestriction);
                }
            }
        }

        _baseMatch.fighterClassRestrictions = fightersRestrictions.ToArray();
    }

	[MethodImpl (MethodImplOptions.NoInlining)]
	private SinglePlayerEventMatch CreateSinglePlayerEventMatch(SerializableSinglePlayerEvent _event, int _stageIndex, SerializableChainedMatch.Stage _stage) {
		SinglePlayerEventMatch spEventMatch = ScriptableObject.CreateInstance<SinglePlayerEventMatch>();
		spEventMatch.name = string.Format("{0}_{1}_{2}", _stageIndex, _stage.matchMode, _event.GetId());
		spEventMatch.type = MatchTypes.SINGLE_PLAYER_EVENT;

		return spEventMatch;
	}
}
