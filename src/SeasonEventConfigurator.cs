/*
 * Turns a season event template into a playable single-player event for the current day.
 * ConfigureEvent checks dates and assets. Once the season can be previewed or has started, it
 * seeds the random generators from the event's fixed seed and day index, raffles a weighted set of
 * daily combats, and builds one chained stage per combat. It then hands the result to the
 * single-player configurator at a chosen HQ level. Seeding comes before the raffle and stage
 * building so the draws follow that day's seed, and ResetSeed afterwards puts UnityEngine.Random
 * back on a clock-based seed.
 */
using UnityEngine;
using System.Collections.Generic;
using DRAVOLIN;

public class SeasonEventConfigurator : ScriptableObject  {

	/// <summary>
	/// Receives the generated event for final configuration, so it must be assigned before
	/// ConfigureEvent meets an active season.
	/// </summary>
	public SinglePlayerEventConfigurator singlePlayerEventConfigurator;
	public SerializableSeasonEvent seasonEventTemplate;
	/// <summary>
	/// Last event built by ConfigureEvent; it is overwritten even when the single-player
	/// configuration step fails.
	/// </summary>
	public SerializableSinglePlayerEvent generatedSinglePlayerEvent;
	/// <summary>
	/// When set, each successfully configured event gets a prerequisite requiring this tutorial.
	/// </summary>
	public TutorialConsumableStage tutorialToBeCompletedBeforeSeasonEvents;	
	
	/// <summary>
	/// Returns true only when dates and assets both configure and, for an active season, the
	/// generated event configures too; a season neither previewable nor started returns true
	/// without generating anything.
	/// </summary>
	public bool ConfigureEvent(ref SerializableSeasonEvent _seasonEvent) {

		bool seasonConfigured = false;
		
		// The non-short-circuit operators make ConfigureAssets run even when ConfigureDates fails,
		// and the flag ends true only if both succeed.
		seasonConfigured |= _seasonEvent.ConfigureDates();
		seasonConfigured &= _seasonEvent.ConfigureAssets();

		if (seasonConfigured) {
			if (_seasonEvent.CanBePreviewed() || _seasonEvent.HasStarted()) {

				ConfigureSeed(_seasonEvent);

				List<CombatModeSO> dailyCombats = GetDailyCombatsRaffle(_seasonEvent);
				SerializableSinglePlayerEvent singlePlayerEvent = GenerateSinglePlayerEvent(_seasonEvent);

				FillSinglePlayerEventStages(dailyCombats, singlePlayerEvent, _seasonEvent);
				string eventId = singlePlayerEvent.GetId();

				int hqLevel = 19; //if nothing has been added (first time setting the seasons) we set a high hq level 19 to make sure we have access to everything
				if (GameFSM.gameData != null) {
					hqLevel = GameFSM.gameData.GetHqLevel();
					// A player who already joined is configured against the HQ level recorded at
					// joining rather than the current one.
					if (GameFSM.gameData.IsEventAlreadyAdded(eventId)) {
						LiveEventData data = GameFSM.gameData.GetLiveEventData(eventId);
						hqLevel = data.playerHqLevelWhenJoined;
					}
				}

				// &= keeps an earlier failure from being masked, and customization below runs only
				// on success.
				seasonConfigured &= singlePlayerEventConfigurator.ConfigureEvent(singlePlayerEvent, hqLevel);
				if (seasonConfigured)
					CustomizeGeneratedSinglePlayerEvent(dailyCombats, singlePlayerEvent, _seasonEvent);

				generatedSinglePlayerEvent = singlePlayerEvent;
				// Reseeding from the clock keeps later UnityEngine.Random draws from following the
				// season seed.
				ResetSeed();

			} else {
				seasonConfigured = true;
			}
		}
		return seasonConfigured;
	}

	/// <summary>
	/// Draws combats by weight until their summed effort reaches dailyCombats, letting the total
	/// overshoot by at most one. A draw that would pass dailyCombats + 1 is discarded and redrawn,
	/// and the loop stops after 300 iterations, so the list can come up short. Example with
	/// dailyCombats 3 and 2.5 already used: a four-round combat (effort 2) would reach 4.5 and is
	/// rejected, while a random combat (effort 1) reaches 3.5, is kept and ends the loop.
	/// </summary>
	private List<CombatModeSO> GetDailyCombatsRaffle(SerializableSeasonEvent _seasonEvent) {
		//This will loop until it has achieved the dailyCombats number

		List<CombatModeSO> combatsInDaily = new List<CombatModeSO>();

		//get amount of combats to raffle
		float[] combatWeights = new float[_seasonEvent.SeasonCombats.availableCombats.Length];
		string w = string.Empty;
		// Weights keep the order of availableCombats, so the index returned by the draw maps
		// straight back to that array.
		for (int i = 0; i < combatWeights.Length; i++) {
			combatWeights[i] = _seasonEvent.SeasonCombats.availableCombats[i].weight;
			w = w + "[" + _seasonEvent.SeasonCombats.availableCombats[i].combatMode.name + " " + combatWeights[i] + "]";
		}

		// With dailyCombats zero or below the loop never runs and the list is empty.
		int dailyCombats = _seasonEvent.dailyCombats;
		float currentEffort = 0;

		int LOOP_SAFE = 300;


		//apply raffle
		while (currentEffort < dailyCombats && LOOP_SAFE > 0) {
			LOOP_SAFE -= 1;
			// Every draw uses the same id that ConfigureSeed set as DependentRandom's seed id.
			string id = GetSeedId(_seasonEvent);
			int index = DRAVOLIN.Singleton<DependentRandom>.instance.WhatProcked(id, combatWeights);

			CombatModeSO combat = _seasonEvent.SeasonCombats.availableCombats[index].combatMode;

			float effort = GetCombatEffort(combat);
			if (currentEffort + effort > dailyCombats + 1) {
				continue;
			}
			
			combatsInDaily.Add(combat);
			currentEffort += effort;
		}
		return combatsInDaily;
	}

	/// <summary>
	/// Copies identity, text keys, dates and theme prefab paths from the season; fixedSeed is the
	/// day-adjusted value from GetSeed, so each day's event carries a different seed.
	/// </summary>
	private SerializableSinglePlayerEvent GenerateSinglePlayerEvent(SerializableSeasonEvent _seasonEvent) {
		SerializableSinglePlayerEvent singlePlayerEvent = new SerializableSinglePlayerEvent();

		//assign common attributes
		singlePlayerEvent.id = _seasonEvent.GetId();
		singlePlayerEvent.developerNotes = _seasonEvent.developerNotes;

		singlePlayerEvent.titleKey = _seasonEvent.titleKey;
		singlePlayerEvent.descriptionKey = _seasonEvent.descriptionKey;	
		
		singlePlayerEvent.fixedSeed = GetSeed(_seasonEvent);
		singlePlayerEvent.imgUrl = _seasonEvent.imgUrl;

		singlePlayerEvent.previewDateString = _seasonEvent.previewDateString;
		singlePlayerEvent.startDateString = _seasonEvent.startDateString;
		singlePlayerEvent.endDateString = _seasonEvent.endDateString;
			
		singlePlayerEvent.previewDate = _seasonEvent.previewDate;
		singlePlayerEvent.expiredDate = _seasonEvent.expiredDate;

		singlePlayerEvent.cityButtonPrefabPath = _seasonEvent.themeCityButtonPrefabPath;
		singlePlayerEvent.worldMapPrefabPath = _seasonEvent.themeWorldMapPrefabPath;

		return singlePlayerEvent;
	}
	/// <summary>
	/// Builds one stage per drawn combat, in draw order. Types are compared exactly, so a subclass
	/// or any other mode gets no combats, DEFAULT match mode and no trap preset.
	/// </summary>
	private void FillSinglePlayerEventStages(List<CombatModeSO> _dailyCombats, SerializableSinglePlayerEvent _singlePlayerEvent, SerializableSeasonEvent _seasonEvent) {
		SerializableChainedMatch chainedMatch = new SerializableChainedMatch();
		chainedMatch.chainedType = ChainedType.SEASON;
		chainedMatch.stages = new SerializableChainedMatch.Stage[_dailyCombats.Count];

		for (int i = 0; i < _dailyCombats.Count; i++) {
			// define the type of combat and create a new stage with it
			SerializableChainedMatch.Stage newStage = new SerializableChainedMatch.Stage();

			CombatModeSO combat = _dailyCombats[i];
			System.Type combatType = combat.GetType();

			SerializableChainedMatch.StageCombat[] stageCombats = null;
			MatchMode matchMode = MatchMode.DEFAULT;
			string trapPresetName = null;
			int buyAmmo = 0;
			if (combatType == typeof(RandomCombatMode)) {
				RandomCombatMode combatModeRandomMatch = combat as RandomCombatMode;

				stageCombats = GenerateRandomStageCombat(combatModeRandomMatch, _seasonEvent);
				matchMode = MatchMode.RANDOM;
				ScenarioTrapPreset preset = combatModeRandomMatch.GetRandomTrapPreset(out buyAmmo);
				if (preset != null) {
					trapPresetName = preset.name;
				}
			} else if (combatType == typeof(RoundsCombatMode)) {
				RoundsCombatMode combatModeRoundsMatch = combat as RoundsCombatMode;

				stageCombats = GenerateRoundsStageCombat(combatModeRoundsMatch, _seasonEvent);
				matchMode = MatchMode.ROUNDS;

				ScenarioTrapPreset presetRounds = combatModeRoundsMatch.GetRandomTrapPreset(out buyAmmo);
				if (presetRounds != null) {
					trapPresetName = presetRounds.name;
				}
			}

			newStage.matchMode = matchMode;
			newStage.difficulty = MatchDifficulties.NORMAL;
			newStage.useDifficultyBalance = false;
			//we dont want to be able to override the scenario now, we need the seed to work
			newStage.scene = _seasonEvent.scenario;
			newStage.trapPreset = trapPresetName;
			newStage.isCheckpoint = false;
			newStage.combats = stageCombats;


			newStage.hasSpecialReward = false;
			// This later true is the checkpoint value every stage keeps.
			newStage.isCheckpoint = true;
			newStage.customLootTables = new string[1] { _seasonEvent.startTablePath };
			newStage.extraFixedRewards = _seasonEvent.extraFixedRewardsSeasonEventMatches;
			newStage.fighterClassRestrictions = new FighterClassRestrictionsSV[0];

			// The override is fighterSkinsPath with the skin config's asset name appended; with no
			// config the stage keeps its default.
			SkinConfigScriptableObject skinConfig = _seasonEvent.GetRandomSkinConfig();
			if (skinConfig != null)
				newStage.stageSkinConfigColorOverride = string.Format("{0}{1}", _seasonEvent.fighterSkinsPath, skinConfig.name);

			chainedMatch.stages[i] = newStage;
		}
		_singlePlayerEvent.chainedMatches = chainedMatch;
	}

	/// <summary>
	/// A random mode yields exactly one combat, with fighters from the mode's enemiesPreset.
	/// </summary>
	private SerializableChainedMatch.StageCombat[] GenerateRandomStageCombat(RandomCombatMode _combatModeRandomMatch, SerializableSeasonEvent _seasonEvent) {
		//configure combat
		SerializableChainedMatch.StageCombat[] combats = new SerializableChainedMatch.StageCombat[1];
		SerializableChainedMatch.StageCombat combat = new SerializableChainedMatch.StageCombat();
		combat.combatPreset = null; //keep this null since we use enemiesPreset instead
		combat.stageFighters = GenerateCombatFighters(_combatModeRandomMatch.enemiesPreset, _seasonEvent);
		combats[0] = combat;
		return combats;
	}

	/// <summary>
	/// A rounds mode yields one combat per round, each with fighters from that round's
	/// enemiesPreset; no rounds gives an empty array.
	/// </summary>
	private SerializableChainedMatch.StageCombat[] GenerateRoundsStageCombat(RoundsCombatMode _combatModeRoundsMatch, SerializableSeasonEvent _seasonEvent) {
		SerializableChainedMatch.StageCombat[] combats = new SerializableChainedMatch.StageCombat[_combatModeRoundsMatch.rounds.Length];

		for (int j = 0; j < _combatModeRoundsMatch.rounds.Length; j++) {
			SerializableChainedMatch.StageCombat combat = new SerializableChainedMatch.StageCombat ();

			RoundParameters round = _combatModeRoundsMatch.rounds[j];

			combat.stageFighters = GenerateCombatFighters(round.enemiesPreset, _seasonEvent);
			combats[j] = combat;
		}
		return combats;
	}

	/// <summary>
	/// Creates one fighter per preset position and turns on each override flag so these values
	/// replace the preset's. overrideName is set even when no random name is available, leaving
	/// nameOverride at its default.
	/// </summary>
	private SerializableChainedMatch.StageFighter[] GenerateCombatFighters(CombatLevelPreset _combatPreset, SerializableSeasonEvent _seasonEvent) {
		SerializableChainedMatch.StageFighter[] fighters = new SerializableChainedMatch.StageFighter[_combatPreset.fighterPositions.Count];
		for (int i = 0; i < fighters.Length; i++) {
			SerializableChainedMatch.StageFighter fight = new SerializableChainedMatch.StageFighter();
			CombatLevelPreset.FighterPosition fighterPosition = _combatPreset.fighterPositions[i];


			fight.useThisAndNotFromPreset = true;
			fight.overrideFighterPreset = true;
			//pass relative path
			fight.fighterPreset = string.Format("{0}{1}", _seasonEvent.fighterPresetsPath, fighterPosition.fighterPreset.name);
			fight.overrideName = true;
			string chosenName = _seasonEvent.GetRandomFighterName();
			if (!string.IsNullOrEmpty(chosenName))
				fight.nameOverride = chosenName;
			fight.overrideFighterType = true;
			fight.fighterTypeOverride = fighterPosition.type;
			fight.overrideIsABoss = true;
			fight.isBoss = fighterPosition.isBoss;
			fight.overrideScale = true;
			fight.scaleOverride = fighterPosition.fighterScale;

			fighters[i] = fight;
		}
		return fighters;
	}

	/// <summary>
	/// Appends the tutorial prerequisite, growing an existing array by one rather than replacing
	/// it, then enables fighter scales on each stage; indices line up because one stage was built
	/// per daily combat.
	/// </summary>
	private void CustomizeGeneratedSinglePlayerEvent(List<CombatModeSO> _dailyCombats, SerializableSinglePlayerEvent _singlePlayerEvent, SerializableSeasonEvent _seasonEvent) {

		if (tutorialToBeCompletedBeforeSeasonEvents != null) {
			SerializableSinglePlayerEvent.PreRequiremenets preReq = new SerializableSinglePlayerEvent.PreRequiremenets();
			preReq.preRequirementType = SerializableSinglePlayerEvent.PreRequirementsTypes.TUTORIAL_COMPLETED;
			// The tutorial is identified by the full type name of the assigned object.
			preReq.preRequirementText = tutorialToBeCompletedBeforeSeasonEvents.GetType().ToString();

			if (_singlePlayerEvent.privatePreRequeriemtns == null)
				_singlePlayerEvent.privatePreRequeriemtns = new SerializableSinglePlayerEvent.PreRequiremenets[] {preReq};
			else {
				System.Array.Resize<SerializableSinglePlayerEvent.PreRequiremenets>(ref _singlePlayerEvent.privatePreRequeriemtns, _singlePlayerEvent.privatePreRequeriemtns.Length + 1);
				_singlePlayerEvent.privatePreRequeriemtns[_singlePlayerEvent.privatePreRequeriemtns.Length - 1] = preReq;
			}
		}

		//combat scale
		for (int i = 0; i < _dailyCombats.Count; i++) {
			BaseMatch match = _singlePlayerEvent.GetStageBaseMatch(i);
			match.useCombatFighterScales = true;
		}
	}

	/// <summary>
	/// Shared by the raffle and ConfigureSeed, so both key their draws to the same season.
	/// </summary>
	private string GetSeedId(SerializableSeasonEvent _seasonEvent) {
		string id = string.Format("SeasonEvent_{0}", _seasonEvent.GetId());
		return id;
	}

	/// <summary>
	/// With fixedSeed 42 on day index 3 the seed is 42 + 3 × 999999 = 3000039; day 0 uses fixedSeed
	/// unchanged.
	/// </summary>
	public int GetSeed(SerializableSeasonEvent _seasonEvent) {
		int daysPassed = _seasonEvent.GetCurrentDayIndex();

		int singleDayOffSet = 999999;
		int seed = _seasonEvent.fixedSeed + daysPassed * singleDayOffSet;

		return seed;
	}

	/// <summary>
	/// Seeds UnityEngine.Random, sets the static DependentRandom.seedID and seeds CombatRandom
	/// under the same id; the uint cast reinterprets negative seeds.
	/// </summary>
	private void ConfigureSeed(SerializableSeasonEvent _seasonEvent) {
		int seed = GetSeed(_seasonEvent);

		// Access to a random object to generate the stages
		Random.InitState(seed);
		// Access to our own Dependent random to generate dependet random numbers
		string seedId = GetSeedId(_seasonEvent);

		DRAVOLIN.DependentRandom.seedID = seedId;

		// Initialize the RNG
        CombatRandom.SetSeed(seedId, (uint)seed, "SeasonEventConfigurator");
	}

	private void ResetSeed() {
		// Casting the tick count to int keeps only its low 32 bits.
		Random.InitState((int)System.DateTime.UtcNow.Ticks);
	}

	/// <summary>
	/// Measures how much of the daily quota a combat uses, e.g. three rounds give 1.5.
	/// </summary>
	private float GetCombatEffort(CombatModeSO _comabatModeSo) {
		float effort = 0;
		System.Type combatType = _comabatModeSo.GetType();

		if (combatType == typeof(RandomCombatMode)) {
			effort = 1;
		} else if (combatType == typeof(RoundsCombatMode)) {
			RoundsCombatMode combatRounds = _comabatModeSo as RoundsCombatMode;
			//each round counts as half a combat
			effort = combatRounds.rounds.Length * 0.5f;
		} else {
			effort = 1;
		}

		return effort;
	}
	
}
