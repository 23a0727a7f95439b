/*
 * Builds one day's randomized season-event match chain from the event seed and the current day
 * index, then passes it to a fixed configurator for final setup. ConfigureEvent checks the event,
 * seeds Unity's random generator, DependentRandom and CombatRandom, and raffles combat modes by
 * weight until an effort budget is met. Each raffled mode becomes a stage with generated fighters.
 * The chain is then converted to a fixed-match description and configured against the player's HQ
 * level. m_liveEvent is stored first because GetSeed reads it, and Unity's generator is reseeded
 * from the clock once configuration finishes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DRAVOLIN;
using System.Runtime.CompilerServices;

public class LiveMatchesRandomConfigurator : ScriptableObject
{
	/// <summary>
	/// Receives the random chain as a fixed-match description and produces the chainedMatch that
	/// ConfigureEvent finally returns.
	/// </summary>
	[SerializeField] private LiveMatchesFixedConfigurator fixedConfigurator;

	public SerializableLiveMatchesRandom matches;
	/// <summary>
	/// Set at the start of ConfigureEvent; GetSeed reads it, so GetSeed relies on ConfigureEvent
	/// having run first.
	/// </summary>
	private SerializableLiveEvent m_liveEvent;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool ConfigureEvent(SerializableLiveMatchesRandom liveMatches, SerializableLiveEvent liveEvent, out SerializableChainedMatch chainedMatch)
	{
		bool success = true;
		List<CombatModeSO> dailyCombats = null;
		int playerCurrentHqLevel = int.MaxValue;

		// This must happen before ConfigureSeed and GetCurrentDayIndex, which both read
		// m_liveEvent.
		m_liveEvent = liveEvent;

		// Asset configuration runs before the tag check, so it happens even when the tag is empty.
		bool configureAssets = liveMatches.ConfigureAssets();

		if (String.IsNullOrEmpty(liveEvent.GetTag()))
		{
			success = false;
		}

		// Either an empty tag or failed asset configuration returns false with a null chainedMatch
		// before any generator is seeded.
		success &= configureAssets;
		if (!success)
		{
			chainedMatch = null;
			return false;
		}

		// Seeding before the raffle makes the same event on the same day yield the same combats,
		// because the seed combines the event seed and the day index.
		ConfigureSeed(liveMatches);

		dailyCombats = GetDailyCombatsRaffle(liveMatches);
		chainedMatch = GetRandomChainedMatch(dailyCombats, liveMatches);

		LiveEventData liveEventData = null;
		// having playerHqLevel issues, in case everything goes wrong
		playerCurrentHqLevel = 19;
		// Without game data the fallback of 19 stays in place as the HQ level.
		if (GameFSM.gameData != null)
		{
			playerCurrentHqLevel = GameFSM.gameData.GetHqLevel();
			if (GameFSM.gameData.IsEventAlreadyAdded(liveEvent.GetEventDataID()))
			{
				liveEventData = GameFSM.gameData.GetLiveEventData(liveEvent.GetEventDataID());
				// For an event already joined, the HQ level recorded at join time is used instead
				// of the current one until the day changes.
				playerCurrentHqLevel = liveEventData.playerHqLevelWhenJoined;
				int dayIndex = liveMatches.GetCurrentDayIndex(m_liveEvent);
				if (liveEventData.HasExtraData("PLAYED_DAY"))
				{
					int prevPlayedDay = 0;
					// A failed parse leaves prevPlayedDay at 0, so a malformed stored value is
					// treated as day 0.
					int.TryParse(liveEventData.GetExtraData("PLAYED_DAY"), out prevPlayedDay);
					// On a new day, for example stored "2" and current index 3, the join level is
					// refreshed and stage progress, completion and snapshot data are cleared.
					if (dayIndex != prevPlayedDay)
					{
						liveEventData.SetHqLevelForThisEvent(GameFSM.gameData.GetHqLevel());
						playerCurrentHqLevel = GameFSM.gameData.GetHqLevel();
						liveEventData.generationDataForSnapshots = null;
						liveEventData.isCompleted = false;
						liveEventData.stageIndex = -1;
						liveEventData.UpdateExtraData("PLAYED_DAY", dayIndex.ToString());
					}
				} else
				{
					// On the first pass the day is only recorded, and progress is not reset.
					liveEventData.RegisterExtraData("PLAYED_DAY", dayIndex.ToString());
				}
			}
		}


		SerializableLiveMatchesFixed serializableLiveMatchesFixed = new SerializableLiveMatchesFixed();
		serializableLiveMatchesFixed.SetFixedFromRandomMatches(chainedMatch);
		// chainedMatch is replaced with the fixed configurator's output, and IsConfigured then
		// mirrors its success.
		success = fixedConfigurator.ConfigureEvent(serializableLiveMatchesFixed, playerCurrentHqLevel, out chainedMatch);

		chainedMatch.IsConfigured = success;

		
		// Reseeding from the clock keeps later Unity random calls from repeating the event's
		// deterministic sequence.
		ResetSeed();
		return success;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private List<CombatModeSO> GetDailyCombatsRaffle(SerializableLiveMatchesRandom liveEvent)
	{
		List<CombatModeSO> dailyCombatsList = new List<CombatModeSO>();
		
		// set weights
		float[] weights = new float[liveEvent.SeasonCombats.availableCombats.Length];
		string str = string.Empty;
		for (int i = 0; i < weights.Length; i++)
		{
			weights[i] = liveEvent.SeasonCombats.availableCombats[i].weight;
			str += "[" + liveEvent.SeasonCombats.availableCombats[i].combatMode.name + " " + weights[i] + "]";
		}

		int dailyCombats = liveEvent.GetDailyCombats();
		float effortSum = 0;

		int retries = 300;
		// Draws continue until the effort sum reaches the daily count or 300 draws are used. A
		// draw that would push the sum past dailyCombats + 1 is skipped but still uses up a retry.
		// Example: with daily 3 and sum 2.5, a four-round mode (effort 2) would give 4.5 > 4 and
		// is skipped; a random mode (effort 1) gives 3.5 and ends the loop.
		for ( ; effortSum < dailyCombats && retries > 0; retries--)
		{
			string seedId = GetSeedId(liveEvent);
			int indexSelected = DependentRandom.instance.WhatProcked(seedId, weights, false);
			CombatModeSO combatSelected = liveEvent.SeasonCombats.availableCombats[indexSelected].combatMode;

			float effortToAdd = GetCombatEffort(combatSelected);
			if (effortSum + effortToAdd > dailyCombats + 1)
			{
				continue;
			}

			dailyCombatsList.Add(combatSelected);
			effortSum += effortToAdd;
		}

		return dailyCombatsList;
	}


	[MethodImpl(MethodImplOptions.NoInlining)]
	private SerializableChainedMatch GetRandomChainedMatch(List<CombatModeSO> _dailyCombats, SerializableLiveMatchesRandom liveEvent)
	{
		SerializableChainedMatch chainedMatch = new SerializableChainedMatch();
		chainedMatch.chainedType = ChainedType.SEASON;
		// One stage is created per raffled combat, so an empty raffle yields a chain with zero
		// stages.
		chainedMatch.stages = new SerializableChainedMatch.Stage[_dailyCombats.Count];
		for (int i = 0; i < _dailyCombats.Count; i++)
		{
			SerializableChainedMatch.Stage stage = new SerializableChainedMatch.Stage();
			CombatModeSO seasonCombatMode = _dailyCombats[i];

			Type combatType = seasonCombatMode.GetType();
			SerializableChainedMatch.StageCombat[] stageCombats = null;
			MatchMode stageMatchMode = MatchMode.DEFAULT;
			string trapPresetName = null;
			int trapSeed = 0;
			// The exact type is compared, so subclasses of either mode fall through with null
			// combats and MatchMode.DEFAULT.
			if (combatType == typeof(RandomCombatMode))
			{
				RandomCombatMode randomCombatMode = seasonCombatMode as RandomCombatMode;
				stageCombats = this.GenerateRandomStageCombat(randomCombatMode, liveEvent);
				stageMatchMode = MatchMode.RANDOM;

				ScenarioTrapPreset trapPreset = randomCombatMode.GetRandomTrapPreset(out trapSeed);
				if (trapPreset != null) { trapPresetName = trapPreset.name; }
			}
			else if (combatType == typeof(RoundsCombatMode))
			{
				RoundsCombatMode roundCombatMode = seasonCombatMode as RoundsCombatMode;
				stageCombats = this.GenerateRoundsStageCombat(roundCombatMode, liveEvent);
				stageMatchMode = MatchMode.ROUNDS;

				ScenarioTrapPreset trapPreset = roundCombatMode.GetRandomTrapPreset(out trapSeed);
				if(trapPreset != null) { trapPresetName = trapPreset.name; }
			}
			stage.matchMode = stageMatchMode;
			stage.difficulty = MatchDifficulties.NORMAL;
			stage.useDifficultyBalance = false;
			stage.scene = liveEvent.GetScenarioName();
			stage.trapPreset = trapPresetName; 
			stage.isCheckpoint = false;
			stage.combats = stageCombats;
			stage.hasSpecialReward = false;
			stage.isCheckpoint = true;
			stage.customLootTables = new[] { liveEvent.GetStartTablePath() };
			stage.extraFixedRewards = liveEvent.GetExtraFixedRewards();
			stage.fighterClassRestrictions = new FighterClassRestrictionsSV[0];
			SkinConfigScriptableObject skinConfigScriptableObject = liveEvent.GetRandomSkinConfig();
			if (skinConfigScriptableObject != null)
			{
				// The skin path is the skins folder path followed directly by the asset name, with
				// no separator added.
				stage.stageSkinConfigColorOverride = string.Format("{0}{1}", liveEvent.GetFighterSkinsPath(), skinConfigScriptableObject.name);
			}
            chainedMatch.stages[i] = stage;
		}

		return chainedMatch;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private SerializableChainedMatch.StageCombat[] GenerateRandomStageCombat(RandomCombatMode _combatModeRandomMatch, SerializableLiveMatchesRandom _seasonEvent)
	{
		// A random mode produces a single combat with a null combatPreset, whose fighters come
		// from the mode's enemiesPreset.
		SerializableChainedMatch.StageCombat[] stageCombats = new SerializableChainedMatch.StageCombat[1];
		SerializableChainedMatch.StageCombat stageCombat = new SerializableChainedMatch.StageCombat();
		stageCombat.combatPreset = null;
        stageCombat.stageFighters = GenerateCombatFighters(_combatModeRandomMatch.enemiesPreset, _seasonEvent);
        stageCombats[0] = stageCombat;
		return stageCombats;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private SerializableChainedMatch.StageCombat[] GenerateRoundsStageCombat(RoundsCombatMode _combatModeRoundsMatch, SerializableLiveMatchesRandom _seasonEvent)
	{
		// A rounds mode produces one combat per round, each built from that round's enemies
		// preset.
		SerializableChainedMatch.StageCombat[] stageCombats = new SerializableChainedMatch.StageCombat[_combatModeRoundsMatch.rounds.Length];
		for (int i = 0; i < _combatModeRoundsMatch.rounds.Length; i++)
		{
			SerializableChainedMatch.StageCombat stageCombat = new SerializableChainedMatch.StageCombat();
			RoundParameters roundParameters = _combatModeRoundsMatch.rounds[i];
			stageCombat.stageFighters = GenerateCombatFighters(roundParameters.enemiesPreset, _seasonEvent);
			stageCombats[i] = stageCombat;
		}
		return stageCombats;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private SerializableChainedMatch.StageFighter[] GenerateCombatFighters(CombatLevelPreset _combatPreset, SerializableLiveMatchesRandom liveEvent)
	{
		// One fighter is created per preset position. Every override flag is set, so type, boss
		// flag and scale come from the position.
		SerializableChainedMatch.StageFighter[] stageFighters = new SerializableChainedMatch.StageFighter[_combatPreset.fighterPositions.Count];
        for (int j = 0; j < stageFighters.Length; j++)
		{
			SerializableChainedMatch.StageFighter stageFighter = new SerializableChainedMatch.StageFighter();
			CombatLevelPreset.FighterPosition fighterPosition = _combatPreset.fighterPositions[j];
			stageFighter.useThisAndNotFromPreset = true;
			stageFighter.overrideFighterPreset = true;
			// The preset path joins the presets folder and the preset asset name with a backslash.
			stageFighter.fighterPreset = string.Format("{0}\\{1}", liveEvent.GetFightersPresetsPath(), fighterPosition.fighterPreset.name);
			stageFighter.overrideName = true;
			string fighterName = liveEvent.GetRandomFighterName();
			// When no name is drawn, nameOverride is left unset even though overrideName is true.
			if (!String.IsNullOrEmpty(fighterName))
			{
				stageFighter.nameOverride = fighterName;
			}
			stageFighter.overrideFighterType = true;
			stageFighter.fighterTypeOverride = fighterPosition.type;
			stageFighter.overrideIsABoss = true;
			stageFighter.isBoss = fighterPosition.isBoss;
			stageFighter.overrideScale = true;
			stageFighter.scaleOverride = fighterPosition.fighterScale;
            stageFighters[j] = stageFighter;
		}
		return stageFighters;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
    private string GetSeedId(SerializableLiveMatchesRandom _seasonEvent) {
        return string.Format("SeasonEvent_{0}", _seasonEvent.GetId());
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetSeed(SerializableLiveMatchesRandom liveMatches) {
		int dayIndex = liveMatches.GetCurrentDayIndex(m_liveEvent);
		// Days are spaced 999999 apart, for example seed 100 on day 2 gives 2000098. In C#'s
		// default unchecked context, large seeds or day indexes wrap around.
		return m_liveEvent.GetEventSeed() + dayIndex * 999999;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ConfigureSeed(SerializableLiveMatchesRandom liveMatches) {
		int seed = GetSeed(liveMatches);
		UnityEngine.Random.InitState(seed);
		string id = GetSeedId(liveMatches);
		DependentRandom.seedID = id;
		// The int seed is cast to uint, so a negative seed wraps to a large unsigned value.
		CombatRandom.SetSeed(id, (uint)seed, "SeasonEventConfigurator");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ResetSeed() {
		// Casting Ticks to int keeps only its low 32 bits.
		UnityEngine.Random.InitState((int)DateTime.UtcNow.Ticks);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float GetCombatEffort(CombatModeSO _comabatModeSo)
	{
		float resultEffort = 1;
		// Effort is 1 for random modes and 0.5 per round for rounds modes, so three rounds count
		// as 1.5. Any other type keeps the default of 1.
		switch (_comabatModeSo.GetType())
		{
			case var _ when _comabatModeSo.GetType() == typeof(RandomCombatMode):
				resultEffort = 1;
				break;
			case var _ when _comabatModeSo.GetType() == typeof(RoundsCombatMode):
				RoundsCombatMode roundsCombatMode = _comabatModeSo as RoundsCombatMode;
				resultEffort = roundsCombatMode.rounds.Length * 0.5f;
				break;
		}
		return resultEffort;
	}
}
