/*
 * Turns a fixed live-event description into ready-to-play single-player matches, one per stage of
 * its chained match, and reports whether every referenced asset loaded. ConfigureEvent walks the
 * stages and sends each one to a random-mode or rounds-mode builder. Both builders first apply the
 * shared settings in ConfigureBaseMatch and then attach a freshly created combat-mode object.
 * Combat presets, trap presets, fighter presets, skin configs, loot tables and difficulty curves
 * are loaded by name from Resources. Any missing asset clears a success flag that is passed back
 * up through every layer, but the partly built match is still stored.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LiveMatchesFixedConfigurator : ScriptableObject
{
	/// <summary>
	/// Curve given to a rounds match when its stage names no curve of its own.
	/// </summary>
	[JsonProperty]
	[SerializeField]
	CurveScriptableObject m_defaultDifficultyCurveForRonds;

	[JsonProperty]
	[SerializeField]
	SerializableLiveMatchesFixed m_liveMatches;

	/// <summary>
	/// Resources path prefixes and fixed values, all set once in the static constructor at the end
	/// of the class.
	/// </summary>
	static readonly string LOOT_TABLES_RESOURCES_FOLDER;
	static readonly string COMBAT_PRESETS_RESOURCES_FOLDER;
	static readonly string TRAPS_PRESETS_RESOURCES_FOLDER;
	static readonly string FIGHTER_PRESETS_RESOURCES_FOLDER;
	static readonly string SKIN_CONFIGS_RESOURCES_FOLDER;
	static readonly string DIFFICULTY_CURVE_RESOURCES_FOLDER;
	static readonly string HQ_BUILDING_NAME;
	static readonly int DEFAULT_FIGHTERS_QUANTITY;

	/// <summary>
	/// When a flag is set, the matching loader uses the asset name as the whole Resources path
	/// instead of prepending its folder. Difficulty curves have no such flag.
	/// </summary>
	public bool absoluteLootTablesFolder;
	public bool absoluteCombatresetsFolder;
	public bool absoluteTrapPresetsFolder;
	public bool absoluteFighterPresetsFolder;
	public bool absoluteSkinConfigsfolder;

	/// <summary>
	/// Returns the stored reference itself, so callers that change it change this object's state.
	/// </summary>
	public SerializableLiveMatchesFixed GetLiveMatches() { return m_liveMatches; }

	public void SetLiveMatches(SerializableLiveMatchesFixed matches) { m_liveMatches = matches; }

	/// <summary>
	/// Builds one match per stage into configuredBaseMatches and returns true only when every stage
	/// configured without a missing or incompatible asset. _hqLevel is passed through to the
	/// difficulty-modifier lookups.
	/// </summary>
	public bool ConfigureEvent(SerializableLiveMatchesFixed fixedMatches, int _hqLevel, out SerializableChainedMatch chainedMatch)
	{
		var fullConfigurationOnStagesSuccess = true;

		// Runs before the loop. The random-mode path later reads each stage's consecutiveStages
		// and indexInSequence.
		fixedMatches.GetChainedMatch().CountAndSetConsecutiveStages();
		var stagesLength = fixedMatches.GetChainedMatch().GetStagesCount(false, 99999);
		// Replaces any earlier array, so calling this again rebuilds every stage from scratch.
		fixedMatches.GetChainedMatch().configuredBaseMatches = new BaseMatch[stagesLength];
		for (int i = 0; i < stagesLength; ++i)
		{
			SerializableChainedMatch.Stage stageMatch = fixedMatches.GetChainedMatch().stages[i];
			SinglePlayerEventMatch spEvent = null;
			bool creationSuccess = true;
			switch (stageMatch.matchMode)
			{
				// Rewrites the stage's own mode to RANDOM before building. The built match
				// therefore takes RANDOM as its mode, and the source data stays changed
				// afterwards.
				case MatchMode.DEFAULT:
					stageMatch.matchMode = MatchMode.RANDOM;
					spEvent = CreateAndConfigureRandomMatch(fixedMatches, stageMatch, i, _hqLevel, out creationSuccess);
					break;
				case MatchMode.RANDOM:
					spEvent = CreateAndConfigureRandomMatch(fixedMatches, stageMatch, i, _hqLevel, out creationSuccess);
					break;
				case MatchMode.ROUNDS:
					spEvent = CreateAndConfigureRoundsMatch(fixedMatches, stageMatch, i, _hqLevel, out creationSuccess);
					break;
				case MatchMode.ROUNDS_SURVIVAL:
					spEvent = CreateAndConfigureRoundsMatch(fixedMatches, stageMatch, i, _hqLevel, out creationSuccess);
					break;
				case MatchMode.ROUNDS_HORDE:
					spEvent = CreateAndConfigureRoundsMatch(fixedMatches, stageMatch, i, _hqLevel, out creationSuccess);
					break;
				// A CHAINED stage gets no match: its slot stays null and creationSuccess stays
				// true, so it never fails the event.
				case MatchMode.CHAINED:
					break;
			}

			if (spEvent != null)
			{
				spEvent.type = MatchTypes.SINGLE_PLAYER_EVENT;
			}

			// Failures add up across stages, so one bad stage makes the whole call return false
			// even though later stages are still built.
			fullConfigurationOnStagesSuccess &= creationSuccess;
			fixedMatches.GetChainedMatch().configuredBaseMatches[i] = spEvent;
		}

		// Only ever set to true here. A failed run leaves an earlier true value in place.
		if (fullConfigurationOnStagesSuccess)
		{
			fixedMatches.GetChainedMatch().IsConfigured = true;
		}

		// The out value is assigned on both success and failure, so callers can inspect the partly
		// built stages.
		chainedMatch = fixedMatches.GetChainedMatch();
		return fullConfigurationOnStagesSuccess;
	}

	/// <summary>
	/// Both configuration steps always run, even when the first fails, so the returned match is
	/// never null.
	/// </summary>
	SinglePlayerEventMatch CreateAndConfigureRandomMatch(SerializableLiveMatchesFixed _singlePlayerEvent, SerializableChainedMatch.Stage _stage, int _stageIndex, int _hqLevel, out bool _creationSuccessful)
	{
		SinglePlayerEventMatch spEventMatch = CreateSinglePlayerEventMatch(_stageIndex, _stage);

		// Must come before ConfigureRandomMatch. That step multiplies the powerModifier set here,
		// so reversing the order would lose the difficulty scaling.
		bool stageConfigSuccessful = ConfigureBaseMatch(_singlePlayerEvent, spEventMatch, _stage, _stageIndex);
		bool stageMatchConfigSuccessful = ConfigureRandomMatch(spEventMatch, _stage, _singlePlayerEvent.GetSkinColorOverride(), _hqLevel);

		_creationSuccessful = stageConfigSuccessful && stageMatchConfigSuccessful;
		return spEventMatch;
	}

	/// <summary>
	/// Same sequence as the random builder, but it attaches a rounds combat mode and covers ROUNDS,
	/// ROUNDS_SURVIVAL and ROUNDS_HORDE.
	/// </summary>
	SinglePlayerEventMatch CreateAndConfigureRoundsMatch(SerializableLiveMatchesFixed _singlePlayerEvent, SerializableChainedMatch.Stage _stage, int _stageIndex, int _hqLevel, out bool _creationSuccessful)
	{
		SinglePlayerEventMatch spEventMatch = CreateSinglePlayerEventMatch(_stageIndex, _stage);

		bool stageConfigSuccessful = ConfigureBaseMatch(_singlePlayerEvent, spEventMatch, _stage, _stageIndex);
		bool stageMatchConfigSuccessful = ConfigureRoundsMatch(spEventMatch, _stage, _singlePlayerEvent.GetSkinColorOverride(), _hqLevel);

		_creationSuccessful = stageConfigSuccessful && stageMatchConfigSuccessful;
		return spEventMatch;
	}

	/// <summary>
	/// Sets the fields every stage shares: scene, mode, empty costs and rewards, start loot tables,
	/// fighter restrictions and power and loot tweaks. It returns false only when a named loot
	/// table fails to load.
	/// </summary>
	bool ConfigureBaseMatch(SerializableLiveMatchesFixed _singlePlayerEvent, SinglePlayerEventMatch _spEventMatch, SerializableChainedMatch.Stage _stage, int _stageIndex)
	{
		bool configurationSuccessful = true;

		_spEventMatch.type = MatchTypes.SINGLE_PLAYER_EVENT;
		_spEventMatch.scene = _stage.scene;
		_spEventMatch.mode = _stage.matchMode;
		_spEventMatch.costsArray = new BaseMatch.CostsArray[0];
		_spEventMatch.randomRewards = new List<RandomReward.RandomRewardArray>();
		_spEventMatch.customStartTable = new RandomReward[_stage.customLootTables.Length];

		// A table that fails to load is replaced by m_defaultTable, so the array never holds a
		// null table. The failure is still recorded in the result.
		for (int i = 0; i < _stage.customLootTables.Length; i++)
		{
			GameObject lootTableLoaded = LoadRandomRewardLootTable(_stage.customLootTables[i]);
			configurationSuccessful &= lootTableLoaded != null;

			if (lootTableLoaded == null)
			{
				lootTableLoaded = m_defaultTable;
			}

			_spEventMatch.customStartTable[i] = new RandomReward();
			_spEventMatch.customStartTable[i].table = lootTableLoaded;
		}

		// A stage that lists no loot tables still gets exactly one start table, m_defaultTable.
		if (_spEventMatch.customStartTable.Length == 0)
		{
			_spEventMatch.customStartTable = new RandomReward[1];
			_spEventMatch.customStartTable[0] = new RandomReward();
			_spEventMatch.customStartTable[0].table = m_defaultTable;
		}

		_spEventMatch.fixedRewards = new List<RewardCollection.FixedRewardArray>();
		_spEventMatch.canSurrender = true;

		ConfigureFighterRestrictions(ref _spEventMatch, _singlePlayerEvent, _stage);

		_spEventMatch.multiChestsRewardProbability = 1;
		_spEventMatch.skillsAIDifficultyForEnemy = _stage.aiSkillsDifficulty;

		_spEventMatch.difficultyBalance = _stage.difficultyBalance;

		// Stage and chain modifiers multiply while extra loot adds. For example, a stage at 1.2
		// and a chain at 1.5 give 1.8, and loot values of 2 and 3 give 5.
		float powerModifier = _stage.powerTweakModifier * _singlePlayerEvent.GetChainedMatch().powerTweakModifier;
		int extraLoot = _stage.extraLootForFixedRewards + _singlePlayerEvent.GetChainedMatch().extraLootForFixedRewards;

		_spEventMatch.powerModifier = powerModifier;
		_spEventMatch.extraFixedRewardsLootMetaLevel = extraLoot;
		_spEventMatch.stageIndex = _stageIndex;

		_spEventMatch.canChangeCombatSpeed = true;
		_spEventMatch.returnMoney = true;
		_spEventMatch.useDifficultyBalance = _stage.useDifficultyBalance;
		_spEventMatch.recordReplay = false;
		return configurationSuccessful;
	}

	/// <summary>
	/// Random mode uses only the first entry of _stage.combats; any further combats are ignored.
	/// </summary>
	bool ConfigureRandomMatch(SinglePlayerEventMatch _singlePlayerEventMatch, SerializableChainedMatch.Stage _stage, string _eventSkinColorConfigOverride, int _hqLevel)
	{
		bool configurationSuccessful = true;

		RandomCombatMode randomCombatModeSO = ScriptableObject.CreateInstance<RandomCombatMode>();
		_singlePlayerEventMatch.combatModeSO = randomCombatModeSO;

		SerializableChainedMatch.StageCombat combatSettings = null;

		if (_stage.combats != null && _stage.combats.Length > 0)
		{
			combatSettings = _stage.combats[0];
		}

		string stageCombatPresetNameToLoad = null;
		SerializableChainedMatch.StageFighter[] stageFighters = null;

		if (combatSettings != null)
		{
			stageCombatPresetNameToLoad = combatSettings.combatPreset;

			if (combatSettings.stageFighters != null && combatSettings.stageFighters.Length > 0)
			{
				stageFighters = combatSettings.stageFighters;
			}
		}

		// Skin colour priority is combat override first, then stage override, then the event-wide
		// override. If all three are empty, the value stays null and no override is applied.
		string skinColorConfig = null;

		if (combatSettings != null && !string.IsNullOrEmpty(combatSettings.combatSkinConfigColorOverride))
		{
			skinColorConfig = combatSettings.combatSkinConfigColorOverride;
		}
		else if (!string.IsNullOrEmpty(_stage.stageSkinConfigColorOverride))
		{
			skinColorConfig = _stage.stageSkinConfigColorOverride;
		}
		else if (!string.IsNullOrEmpty(_eventSkinColorConfigOverride))
		{
			skinColorConfig = _eventSkinColorConfigOverride;
		}

		//	Load combat info
		bool configSuccess = true;
		// Without a preset name or stage fighters this returns null with success true, so
		// enemiesPreset can be null.
		CombatLevelPreset combatLevelPresetLoaded = LoadAndConfigureCombatLevelPreset(stageFighters, stageCombatPresetNameToLoad, skinColorConfig, out configSuccess);
		randomCombatModeSO.enemiesPreset = combatLevelPresetLoaded;
		configurationSuccessful &= configSuccess;

		//	Load traps info
		if (!string.IsNullOrEmpty(_stage.trapPreset))
		{
			// The one-slot array is created even when loading fails, so trapsPresets can hold a
			// null entry.
			randomCombatModeSO.trapsPresets = new ScenarioTrapPreset[1];
			ScenarioTrapPreset trapPresetLoaded = LoadTrapPreset(_stage.trapPreset);
			configurationSuccessful &= trapPresetLoaded != null;
			randomCombatModeSO.trapsPresets[0] = trapPresetLoaded;

			if (trapPresetLoaded != null)
			{
				// Checked only when the trap preset loaded. An incompatible pair fails the stage
				// but both presets stay assigned.
				var combatPresetIsCompatible = CombatLevelPreset.CheckCompatibility(randomCombatModeSO.enemiesPreset, trapPresetLoaded);

				if (!combatPresetIsCompatible)
				{
					configurationSuccessful = false;
				}
			}
		}

		// Scales the power already set by ConfigureBaseMatch. For example, 1.8 with a modifier of
		// 1.1 gives 1.98.
		var matchDifficultyModifier = ConsecutiveMatchesTables.Instance.GetMatchDifficultyModifier(_stage.consecutiveStages, _hqLevel, _stage.indexInSequence);
		_singlePlayerEventMatch.powerModifier *= matchDifficultyModifier;

		return configurationSuccessful;
	}

	/// <summary>
	/// Builds a RoundParameters entry per entry in _stage.combats, each with its own preset, power
	/// tweak and loot tweak. It also picks the difficulty curve and sets the survival or infinite
	/// flag from the match mode.
	/// </summary>
	bool ConfigureRoundsMatch(SinglePlayerEventMatch _singlePlayerEventMatch, SerializableChainedMatch.Stage _stage, string _eventSkinColorConfigOverride, int _hqLevel)
	{
		bool configurationSuccessful = true;

		RoundsCombatMode roundsCombatModeSO = ScriptableObject.CreateInstance<RoundsCombatMode>();
		_singlePlayerEventMatch.combatModeSO = roundsCombatModeSO;

		//	Load traps info
		if (!string.IsNullOrEmpty(_stage.trapPreset))
		{
			roundsCombatModeSO.trapsPresets = new ScenarioTrapPreset[1];
			ScenarioTrapPreset trapPresetLoaded = LoadTrapPreset(_stage.trapPreset);
			roundsCombatModeSO.trapsPresets[0] = trapPresetLoaded;
			configurationSuccessful &= trapPresetLoaded != null;
		}

		// The match mode was copied from the stage in ConfigureBaseMatch, which is why it can be
		// tested here.
		if (_singlePlayerEventMatch.mode == MatchMode.ROUNDS_SURVIVAL)
		{
			roundsCombatModeSO.survival = true;
		}
		else if (_singlePlayerEventMatch.mode == MatchMode.ROUNDS_HORDE)
		{
			roundsCombatModeSO.infinite = true;
		}
	
		int roundsLength = 0;

		// The rounds array is created only when combats exist. Survival or horde stages without
		// combats keep whatever rounds value the new object started with.
		if (_stage.combats != null && _stage.combats.Length > 0)
		{
			roundsLength = _stage.combats.Length;
			roundsCombatModeSO.rounds = new RoundParameters[roundsLength];
		}
		else if(roundsCombatModeSO.survival == false)
		{
			// A plain ROUNDS stage with no combats has nothing to play and is reported as a
			// failure.
			if (!roundsCombatModeSO.infinite)
			{
				configurationSuccessful = false;
			}
		}

		CurveScriptableObject difficultyCurveForRounds;

		// A named curve that fails to load leaves difficultyCurve null rather than falling back to
		// the default.
		if (!string.IsNullOrEmpty(_stage.roundsDifficultyCurve))
		{
			difficultyCurveForRounds = LoadDifficultyCurveForRounds(_stage.roundsDifficultyCurve);

			if (difficultyCurveForRounds == null)
			{
				configurationSuccessful = false;
			}
		}
		else
		{
			difficultyCurveForRounds = m_defaultDifficultyCurveForRonds;
		}

		roundsCombatModeSO.difficultyCurve = difficultyCurveForRounds;
		_singlePlayerEventMatch.giveFixedRewardsWhenLose = true;

		// Each round resolves its skin colour with the same priority as the random mode, but per
		// combat rather than only for the first.
		for (int i = 0; i < roundsLength; i++)
		{
			var combatSettings = _stage.combats[i];
			string stageCombatPresetNameToLoad = combatSettings.combatPreset;
			string skinColorConfig = null;

			if (combatSettings != null && !string.IsNullOrEmpty(combatSettings.combatSkinConfigColorOverride))
			{
				skinColorConfig = combatSettings.combatSkinConfigColorOverride;
			}
			else if (!string.IsNullOrEmpty(_stage.stageSkinConfigColorOverride))
			{
				skinColorConfig = _stage.stageSkinConfigColorOverride;
			}
			else if (!string.IsNullOrEmpty(_eventSkinColorConfigOverride))
			{
				skinColorConfig = _eventSkinColorConfigOverride;
			}

			bool configSuccess = true;
			CombatLevelPreset combatLevelPresetLoaded = LoadAndConfigureCombatLevelPreset(combatSettings.stageFighters, stageCombatPresetNameToLoad, skinColorConfig, out configSuccess);

			// Stops at the first round whose preset fails, so that round and every later one are
			// never filled in.
			if (!configSuccess)
			{
				configurationSuccessful = false;
				break;
			}

			roundsCombatModeSO.rounds[i] = new RoundParameters();
			roundsCombatModeSO.rounds[i].enemiesPreset = combatLevelPresetLoaded;
			roundsCombatModeSO.rounds[i].powerTweakModifier = combatSettings.powerTweakModifier;

			// A zero tweak means none was set and becomes a neutral 1, so the multiplication below
			// cannot zero a round's power.
			if (roundsCombatModeSO.rounds[i].powerTweakModifier == 0)
			{
				roundsCombatModeSO.rounds[i].powerTweakModifier = 1;
			}

			//	New rounds consecutive stages tables added to list
			float roundMatchDifficultyModifier = ConsecutiveMatchesTables.Instance.GetMatchDifficultyModifier(roundsLength, _hqLevel, i);

			// The lookup values 0 and -1 leave the tweak unchanged. Any other value multiplies it;
			// for example, a tweak of 1 and a modifier of 1.25 give 1.25.
			if (roundMatchDifficultyModifier != 0 && roundMatchDifficultyModifier != -1)
			{
				roundsCombatModeSO.rounds[i].powerTweakModifier = roundsCombatModeSO.rounds[i].powerTweakModifier * roundMatchDifficultyModifier;
			}

			roundsCombatModeSO.rounds[i].extraLootForFixedRewards = combatSettings.lootTweakModifier;
		}

		return configurationSuccessful;
	}

	/// <summary>
	/// Produces the enemy preset for one combat in three steps. It loads a copy of a named preset,
	/// or builds one with a position per stage fighter when no preset loaded. It then applies
	/// per-fighter overrides, and finally sets skin colour overrides. It returns null when there is
	/// neither a preset nor any stage fighters.
	/// </summary>
	CombatLevelPreset LoadAndConfigureCombatLevelPreset(SerializableChainedMatch.StageFighter[] _stageFighters, string _stageCombatPreset, string _stageSkinConfigOverride, out bool _configurationSuccessful)
	{
		CombatLevelPreset combatLevelPresetLoaded = null;
		_configurationSuccessful = true;

		//	LOAD preset
		if (!string.IsNullOrEmpty(_stageCombatPreset))
		{
			// A named preset that fails to load still clears success, then falls through to the
			// dynamic build below if stage fighters exist.
			combatLevelPresetLoaded = LoadAndCopyCombatLevelPreset(_stageCombatPreset);
			_configurationSuccessful &= combatLevelPresetLoaded != null;
		}

		int presetPositionsQuantity = 0;

		//	No preset but fighters custom info
		if (combatLevelPresetLoaded == null && _stageFighters != null && _stageFighters.Length > 0)
		{
			// Each built position starts as FighterTypes.ALL and relies on the override loop below
			// for anything more specific.
			combatLevelPresetLoaded = ScriptableObject.CreateInstance<CombatLevelPreset>();
			combatLevelPresetLoaded.name = "DynamicallyCreated_CombatLevelPreset";

			presetPositionsQuantity = _stageFighters == null ? DEFAULT_FIGHTERS_QUANTITY : _stageFighters.Length;

			combatLevelPresetLoaded.fighterPositions = new List<CombatLevelPreset.FighterPosition>();

			for (int i = 0; i < presetPositionsQuantity; i++)
			{
				combatLevelPresetLoaded.fighterPositions.Add(new CombatLevelPreset.FighterPosition());
				combatLevelPresetLoaded.fighterPositions[i].type = FighterTypes.ALL;

				if (!string.IsNullOrEmpty(_stageSkinConfigOverride))
				{
					var skinConfigSO = LoadSkinConfigForColorOverride(_stageSkinConfigOverride);
					combatLevelPresetLoaded.fighterPositions[i].skinColorConfigOverride = skinConfigSO;
					_configurationSuccessful &= skinConfigSO != null;
				}
			}

			// Positions in the built preset are marked random.
			combatLevelPresetLoaded.randomPositions = true;
		}
		else if (combatLevelPresetLoaded != null)
		{
			// A loaded preset keeps its own position count. Stage fighters beyond that count are
			// ignored, and positions beyond the stage fighters keep their preset values.
			presetPositionsQuantity = combatLevelPresetLoaded.fighterPositions.Count;
		}

		//	Chenage position info if exist
		for (int i = 0; i < presetPositionsQuantity; i++)
		{
			var fighter = combatLevelPresetLoaded.fighterPositions[i];
			SerializableChainedMatch.StageFighter stageFighter = null;

			// Overrides apply only to stage fighters flagged useThisAndNotFromPreset. Other
			// positions still receive the stage-wide skin override further down.
			if (_stageFighters != null && _stageFighters.Length > i && _stageFighters[i].useThisAndNotFromPreset == true)
			{
				stageFighter = _stageFighters[i];

				if (_stageFighters[i].overrideFighterPreset == true)
				{
					FighterPresetSO fighterPreset = null;

					if (!string.IsNullOrEmpty(_stageFighters[i].fighterPreset))
					{
						fighterPreset = LoadFighterPreset(_stageFighters[i].fighterPreset);

						if (fighterPreset == null)
						{
							_configurationSuccessful = false;
						}
					}

					// Asking to override the fighter preset while leaving its name empty also
					// counts as a failure, because fighterPreset stays null.
					_configurationSuccessful &= fighterPreset != null;

					if (fighterPreset != null)
					{
						fighter.fighterPreset = fighterPreset;
					}

				}

				//	Override position parameters
				{
					if (_stageFighters[i].overrideFighterType == true)
					{
						fighter.type = _stageFighters[i].fighterTypeOverride;
					}

					if (_stageFighters[i].overrideIsABoss == true)
					{
						fighter.isBoss = _stageFighters[i].isBoss;
					}

					if (_stageFighters[i].overrideScale == true)
					{
						fighter.fighterScale = _stageFighters[i].scaleOverride;
					}

					if (_stageFighters[i].overrideName)
					{
						if (!string.IsNullOrEmpty(_stageFighters[i].nameOverride))
						{
							fighter.nameOverride = _stageFighters[i].nameOverride;
						}
					}
				}

				//	Override skills info
				{
					//	ACTIVE
					if (_stageFighters[i].overrideActiveSkills == true && _stageFighters[i].activeSkillsOverride != null && _stageFighters[i].activeSkillsOverride.Length > 0)
					{
						// The skill list replaces the preset's list entirely rather than merging
						// with it.
						fighter.activeSkills = new ActiveSkillSO.ActiveSkillSOSerializable[_stageFighters[i].activeSkillsOverride.Length];

						for (int j = 0; j < _stageFighters[i].activeSkillsOverride.Length; j++)
						{
							var skillParts = _stageFighters[i].activeSkillsOverride[j];

							// An empty skill name leaves that slot null and fails the
							// configuration, but the remaining skills are still loaded.
							if (string.IsNullOrEmpty(skillParts))
							{
								_configurationSuccessful = false;
								continue;
							}

							fighter.activeSkills[j] = new ActiveSkillSO.ActiveSkillSOSerializable();

							ActiveSkillSO activeSkill = FighterManager.Instance.LoadSkill(skillParts, false) as ActiveSkillSO;
							_configurationSuccessful &= activeSkill != null;

							fighter.activeSkills[j].skill = activeSkill;
							fighter.activeSkills[j].skillLevel = -1;
						}

					}

					//	PASSIVE
					if (_stageFighters[i].overridePassiveSkills == true && _stageFighters[i].passiveSkillsOverride != null && _stageFighters[i].passiveSkillsOverride.Length > 0)
					{
						fighter.passiveSkills = new PassiveSkillSO.PassiveSkillSOSerializable[_stageFighters[i].passiveSkillsOverride.Length];

						for (int j = 0; j < _stageFighters[i].passiveSkillsOverride.Length; j++)
						{
							var skillParts = _stageFighters[i].passiveSkillsOverride[j];

							if (string.IsNullOrEmpty(skillParts))
							{
								_configurationSuccessful = false;
								continue;
							}

							fighter.passiveSkills[j] = new PassiveSkillSO.PassiveSkillSOSerializable();

							// This uses a direct cast, so a loaded skill of another type throws
							// instead of becoming null, unlike the active-skill path.
							PassiveSkillSO passiveSkill = (PassiveSkillSO)FighterManager.Instance.LoadSkill(skillParts, true);
							_configurationSuccessful &= passiveSkill != null;

							fighter.passiveSkills[j].skill = passiveSkill;
							fighter.passiveSkills[j].skillLevel = -1;
						}
					}
				}
			}

			{
				//	This lets override select positions skins individually even it the preset has already configuration
				string colorConfigOverride = null;

				// A fighter's own skin override takes priority over the override passed in for the
				// whole combat.
				if (stageFighter != null && stageFighter.overrideSkinColorConfig && !string.IsNullOrEmpty(stageFighter.skinConfigColorOverride))
				{
					colorConfigOverride = stageFighter.skinConfigColorOverride;
				}
				else if (!string.IsNullOrEmpty(_stageSkinConfigOverride))
				{
					colorConfigOverride = _stageSkinConfigOverride;
				}

				if (!string.IsNullOrEmpty(colorConfigOverride))
				{
					fighter.skinColorConfigOverride = LoadSkinConfigForColorOverride(colorConfigOverride);

					_configurationSuccessful &= fighter.skinColorConfigOverride != null;
				}
			}
		}

		return combatLevelPresetLoaded;
	}

	/// <summary>
	/// Every loader builds its path the same way. For example, with the flag off, "Boss1" becomes
	/// "CombatPresets/Events/Boss1" for combat presets. Each loader returns null when nothing
	/// exists at that path.
	/// </summary>
	public GameObject LoadRandomRewardLootTable(string _tableName)
	{
		GameObject tableLoaded = null;

		string filePath = null;

		if (absoluteLootTablesFolder)
		{
			filePath = string.Format("{0}", _tableName);
		}
		else
		{
			filePath = string.Format("{0}{1}", LOOT_TABLES_RESOURCES_FOLDER, _tableName);
		}

		tableLoaded = Resources.Load(filePath, typeof(GameObject)) as GameObject;

		return tableLoaded;
	}

	public CombatLevelPreset LoadAndCopyCombatLevelPreset(string _combatLevelPresetName)
	{
		CombatLevelPreset combatLevelPresetLoadedCopy = null;

		string filePath = null;

		if (absoluteCombatresetsFolder)
		{
			filePath = string.Format("{0}", _combatLevelPresetName);
		}
		else
		{
			filePath = string.Format("{0}{1}", COMBAT_PRESETS_RESOURCES_FOLDER, _combatLevelPresetName);
		}

		var jsonCombatPresetLoaded = Resources.Load<CombatLevelPreset>(filePath);

		if (jsonCombatPresetLoaded != null)
		{
			// The override loop writes into fighterPositions, so it works on an instantiated copy
			// and leaves the loaded asset untouched.
			combatLevelPresetLoadedCopy = Instantiate(jsonCombatPresetLoaded);
		}

		return combatLevelPresetLoadedCopy;
	}

	public ScenarioTrapPreset LoadTrapPreset(string _trapPresetName)
	{
		ScenarioTrapPreset trapLoaded = null;

		string filePath = null;

		if (absoluteTrapPresetsFolder)
		{
			filePath = string.Format("{0}", _trapPresetName);
		}
		else
		{
			filePath = string.Format("{0}{1}", TRAPS_PRESETS_RESOURCES_FOLDER, _trapPresetName);
		}

		trapLoaded = Resources.Load<ScenarioTrapPreset>(filePath);

		return trapLoaded;
	}

	public FighterPresetSO LoadFighterPreset(string _fighterPresetName)
	{
		FighterPresetSO fighterPresetLoaded = null;

		string filePath = null;

		if (absoluteFighterPresetsFolder)
		{
			filePath = string.Format("{0}", _fighterPresetName);
		}
		else
		{
			filePath = string.Format("{0}{1}", FIGHTER_PRESETS_RESOURCES_FOLDER, _fighterPresetName);
		}

		fighterPresetLoaded = Resources.Load<FighterPresetSO>(filePath);

		return fighterPresetLoaded;
	}

	public SkinConfigScriptableObject LoadSkinConfigForColorOverride(string _skinConfigPresetName)
	{
		SkinConfigScriptableObject skinConfigLoaded = null;

		string filePath = null;

		if (absoluteSkinConfigsfolder)
		{
			filePath = string.Format("{0}", _skinConfigPresetName);
		}
		else
		{
			filePath = string.Format("{0}{1}", SKIN_CONFIGS_RESOURCES_FOLDER, _skinConfigPresetName);
		}

		skinConfigLoaded = Resources.Load<SkinConfigScriptableObject>(filePath);

		return skinConfigLoaded;
	}

	/// <summary>
	/// Always prefixes the difficulty-curve folder; no absolute-path flag applies here.
	/// </summary>
	public CurveScriptableObject LoadDifficultyCurveForRounds(string _difficultyCurveName)
	{
		CurveScriptableObject matchDifficultyCurveLoaded = null;

		string filePath = string.Format("{0}{1}", DIFFICULTY_CURVE_RESOURCES_FOLDER, _difficultyCurveName);

		matchDifficultyCurveLoaded = Resources.Load<CurveScriptableObject>(filePath);

		return matchDifficultyCurveLoaded;
	}

	/// <summary>
	/// Picks fighter class restrictions from the stage first, otherwise from the event, and drops
	/// classes the HQ has not unlocked. It then adds a zero-quantity entry for every other class.
	/// If neither source has restrictions, the match's existing value is left unchanged.
	/// </summary>
	public void ConfigureFighterRestrictions(ref SinglePlayerEventMatch _baseMatch, SerializableLiveMatchesFixed _singlePlayerEvent, SerializableChainedMatch.Stage _stage)
	{
		FighterClassRestrictionsSV[] fightersRestrictionsConfigured = null;

		if (_stage.fighterClassRestrictions != null && _stage.fighterClassRestrictions.Length > 0)
		{
			fightersRestrictionsConfigured = _stage.fighterClassRestrictions;
		}
		else if (_singlePlayerEvent.GetFightersRestrictions() != null && _singlePlayerEvent.GetFightersRestrictions().Length > 0)
		{
			fightersRestrictionsConfigured = _singlePlayerEvent.GetFightersRestrictions();
		}

		if (fightersRestrictionsConfigured != null)
		{
			//	Filter by unlocked restrictions taking into acount HQ lEvel
			int hqCurrentLevel = 0;
			{
				// The first building with the HQ name gives the level; with none, the level stays
				// 0 and only classes unlocking at level 0 or below pass.
				BuildingData[] hqBuildingsInfo = GameFSM.gameData.GetBuildingsByName(HQ_BUILDING_NAME);

				if (hqBuildingsInfo != null && hqBuildingsInfo.Length > 0)
				{
					hqCurrentLevel = hqBuildingsInfo[0].level;
				}
			}

			var fightersRestrictionsConfiguredFiltered = new List<FighterClassRestrictionsSV>();

			//	Filter fighters by HQ restrictions
			for (int i = 0; i < fightersRestrictionsConfigured.Length; ++i)
			{
				var fighterRestrictionIterated = fightersRestrictionsConfigured[i];

				// ALL entries are kept regardless of HQ level. For example, with HQ level 3, a
				// class that unlocks at 5 is dropped and then re-added with quantity 0 below.
				if (fighterRestrictionIterated.fighterType != FighterTypes.ALL)
				{
					var unlockRestrictionLevel = FighterManager.Instance.GetFighterHqUnlockLevel(fighterRestrictionIterated.fighterType);

					if (unlockRestrictionLevel <= hqCurrentLevel)
					{
						var fighterClassRestriction = FighterClassRestrictionsSV.CreateRestriction(fighterRestrictionIterated.fighterType, fighterRestrictionIterated.quantity);

						fightersRestrictionsConfiguredFiltered.Add(fighterClassRestriction);
					}
				}
				else
				{
					var fighterClassRestriction = FighterClassRestrictionsSV.CreateRestriction(fighterRestrictionIterated.fighterType, fighterRestrictionIterated.quantity);
					fightersRestrictionsConfiguredFiltered.Add(fighterClassRestriction);
				}
			}

			//	Setup system restrictions
			var fighterTypes = Enum.GetValues(typeof(FighterTypes));

			// Every class value except ALL ends up in the list exactly once, from configuration or
			// as quantity 0, assuming the configuration itself holds no duplicates.
			for (int i = 0; i < fighterTypes.Length; ++i)
			{
				var ft = (FighterTypes)fighterTypes.GetValue(i);

				var allTypes = FighterClassRestrictionsSV.CreateRestriction(ft, 0);

				if (ft != FighterTypes.ALL)
				{
					if (!fightersRestrictionsConfiguredFiltered.Exists(x => x.fighterType == ft))
					{
						fightersRestrictionsConfiguredFiltered.Add(allTypes);
					}
				}
			}

			_baseMatch.fighterClassRestrictions = fightersRestrictionsConfiguredFiltered.ToArray();
		}
	}

	/// <summary>
	/// The name joins stage index, mode and current event id, for example "2_ROUNDS_" followed by
	/// the id. It requires LiveEventManager to have a current event.
	/// </summary>
	SinglePlayerEventMatch CreateSinglePlayerEventMatch(int _stageIndex, SerializableChainedMatch.Stage _stage)
	{
		SinglePlayerEventMatch spEventMatch = ScriptableObject.CreateInstance<SinglePlayerEventMatch>();
		spEventMatch.name = string.Format("{0}_{1}_{2}", _stageIndex, _stage.matchMode, LiveEventManager.Instance.currentEvent.GetId());
		spEventMatch.type = MatchTypes.SINGLE_PLAYER_EVENT;
		return spEventMatch;
	}

	/// <summary>
	/// Fills the static folder prefixes, building name and default fighter count once before first
	/// use of the class.
	/// </summary>
	static LiveMatchesFixedConfigurator()
	{
		LOOT_TABLES_RESOURCES_FOLDER = "LootTables/InitialTable/";
		COMBAT_PRESETS_RESOURCES_FOLDER = "CombatPresets/Events/";
		TRAPS_PRESETS_RESOURCES_FOLDER = "TrapPresets/";
		FIGHTER_PRESETS_RESOURCES_FOLDER = "FighterPresetsForEvents/";
		SKIN_CONFIGS_RESOURCES_FOLDER = "SkinColorConfigs/Events/";
		DIFFICULTY_CURVE_RESOURCES_FOLDER = "Matches/RoundMatches/";

		HQ_BUILDING_NAME = "Headquarters";
		DEFAULT_FIGHTERS_QUANTITY = 3;
	}
}
