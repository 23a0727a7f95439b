using UnityEngine;


/// <summary>
/// Data for a chain of event stages. Stage entries override the base fields per match;
/// configuredBaseMatches is filled at runtime and not serialized.
/// </summary>
[System.Serializable]
public class SerializableChainedMatch
{
	[System.Serializable]
	public class StageFighter
	{
		/// <summary>
		/// Each override flag below gates its paired value; a value whose flag is false is not
		/// meant to replace the preset.
		/// </summary>
		public bool useThisAndNotFromPreset = false;

		public bool overrideName = false;
		public string nameOverride = "Bob";

		public bool overrideFighterPreset = false;
		public string fighterPreset;

		public bool overrideIsABoss = false;
		public bool isBoss = false;

		public bool overrideSkinColorConfig = false;
		public string skinConfigColorOverride = string.Empty;

		public bool overrideFighterType = false;
		public FighterTypes fighterTypeOverride = FighterTypes.GENERIC_MELEE;

		public bool overrideActiveSkills = false;
		public string[] activeSkillsOverride = new string[0];

		public bool overridePassiveSkills = false;
		public string[] passiveSkillsOverride = new string[0];

		public bool overrideScale = false;
		public float scaleOverride = 1.0f;
	}

	[System.Serializable]
	public class StageCombat
	{
		public string combatPreset;
		public string combatSkinConfigColorOverride;
		/// <summary>
		/// Multiplied by the owning stage's powerTweakModifier.
		/// </summary>
		public float powerTweakModifier;
		public int lootTweakModifier;
		public StageFighter[] stageFighters;
	}

	[System.Serializable]
	public class Stage
	{
		#region Common Style Fields For A Stage
		public MatchMode matchMode;

		public MatchDifficulties difficulty;

		public bool useDifficultyBalance = false;

		/// <summary>
		/// Read only when useDifficultyBalance is true; the inspector limits it to -1..1.
		/// </summary>
		[Range(-1.0f, 1.0f)]
		public float difficultyBalance;

		/// <summary>
		/// Scene are in other headers
		/// </summary>
		public string scene;

		/// <summary>
		/// Global stage trap without a trap pool or a specific trap to add in a round...
		/// </summary>
		public string trapPreset;

		/// <summary>
		/// A checkpoint closes the current run of consecutive stages; see
		/// CountAndSetConsecutiveStages.
		/// </summary>
		public bool isCheckpoint = false;

		/// <summary>
		/// Fighter class restrictions apply to all combats.
		/// </summary>
		public FighterClassRestrictionsSV[] fighterClassRestrictions;

		public string[] customLootTables;

		public string stageSkinConfigColorOverride;
		#endregion

		#region Fields For Rounds
		/// <summary>
		/// combat can also be the game mode for the stage
		/// </summary> 
		public StageCombat[] combats;

		[Header("Fields For Rounds")]
		public string roundsDifficultyCurve;

		/// <summary>
		/// Multiplied to the combat power tweak modifier.
		/// </summary>
		public float powerTweakModifier = 1.0f;

		public int extraLootForFixedRewards = 0;

		/// <summary>
		/// This means the AI will decide randomly if can skill
		/// </summary>
		[Range(0, 1)]
		public float aiSkillsDifficulty = 0.8f;
		#endregion

		#region Special reward
		public bool hasSpecialReward;

		public ChestReward.ChestRewardInfo specialReward;
		#endregion

		#region Extra rewards
		/// <summary>
		/// This stages rewards will be granted as soon as the stage is completed, instead of adding them to a new match gift.
		/// This in a no-way affects to the chains of matches, this are rewards added at the end of the first match of the stage
		/// Note: The relative path are like "Pandora/{PackPath}/{BundlePath}/Ala:{ALAId} ...", please never use static paths for items and always use
		/// chest rewards to grant extra rewards and get proper rarities for unlocking 3D packs and so on.
		/// </summary>
		public GFFResourcesCollection[] extraFixedRewards;
		#endregion

		/// <summary>
		/// Written by CountAndSetConsecutiveStages: the length of the run this stage belongs to.
		/// </summary>
		public int consecutiveStages;

		/// <summary>
		/// Zero-based position inside the run; a checkpoint always gets 0.
		/// </summary>
		public int indexInSequence;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public int GetRoundsCount(bool _relative, int _hqLevel)
		{
			int result = 0;
			// Absolute returns every combat; relative asks the tables how many are playable at
			// this HQ level.
			if (!_relative)
			{
				result = combats.Length;
			}
			else
			{
				result = 0;
				result = ConsecutiveMatchesTables.Instance.GetPlayableMatchesCount(combats.Length, _hqLevel);
			}
			return result;
		}

		/// <summary>
		/// We only need to access relative with this, not absolute matches :)
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public bool StageCanBePlayed(int _stageIndex, int _hqLevel)
		{
			bool result = false;
			// Passes a one-based position, so the first stage of a run asks about match 1. The
			// _stageIndex argument is not used.
			result = ConsecutiveMatchesTables.Instance.IsMatchPlayable(consecutiveStages, _hqLevel, indexInSequence + 1);
			return result;
		}
	}

	#region Operative Fields For ChainedMatches
	/// <summary>
	/// Base match which will set the default data of all stages, you only need to use some fields in the 
	/// Stages to override for a particular MATCH!
	/// </summary>
	public ChainedType chainedType;
	public int basePower;
	public int baseLootMetaLevel;
	/// <summary>
	/// Will get "killed" unless a stage references it
	/// </summary>
	public float powerTweakModifier;
	public int extraLootForFixedRewards;

	public bool useEloModifiers = false;

	public Stage[] stages;
	#endregion

	#region Configured Matches!
	[Newtonsoft.Json.JsonIgnore]
	public BaseMatch[] configuredBaseMatches = null;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isConfigured;

	public bool IsConfigured
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		get
		{
			return isConfigured;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		set
		{
			isConfigured = value;
		}
	}

	#endregion
	#region Public Methods
	/// <summary>
	/// True only if a later playable stage exists; GetNextStageIndex returns the same index when
	/// none is found.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public bool ThereIsAnotherStage(int _atIndex, int _hqLevel)
	{
		int thisLevelIndex = GetNextStageIndex(_atIndex, _hqLevel);
		return _atIndex < thisLevelIndex;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public Stage GetStage(int _atIndex, int _hqLevel)
	{
		Stage result = null;
		// Bounded by the stage count rather than by playability, so any index below stages.Length
		// returns a stage.
		if (_atIndex < GetStagesCount(true, _hqLevel))
		{
			result = stages[_atIndex];
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public BaseMatch GetConfiguredMatch(int _atIndex)
	{
		BaseMatch result = null;
		// Throws if configuredBaseMatches has not been filled yet, because it starts as null.
		if (_atIndex < configuredBaseMatches.Length)
		{
			result = configuredBaseMatches[_atIndex];
		}
		return result;
	}

	/// <summary>
	/// This method is responsible of converting the rewards in the stages extraFixedRewards
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public MatchSnapshot GenerateMatchSnapshot(int _atIndex, int _hqLevel, MatchsFactory.GenerationDataForSnapshots _generationData = null)
	{
		MatchSnapshot result = null;
		BaseMatch theBaseMatch = GetConfiguredMatch(_atIndex);
		Stage theStage = GetStage(_atIndex, _hqLevel);
		// Returns null unless both a configured match and a stage exist at this index.
		if (theBaseMatch != null && theStage != null)
		{
			result = MatchsFactory.Instance.GenerateMatchSnapshot(theBaseMatch, theStage.difficulty, true, _generationData);

			RewardsRegistry theStageExtraRewards = ConvertExtraRewardsInRewardsRegistry(theStage);
			// Replaces any fixed rewards the factory set with the stage's extra rewards. The
			// registry may be null when the stage has none.
			result.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(theStageExtraRewards);
		}
		return result;
	}

	/// <summary>
	/// Considers all stages as playable
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public int GetStagesCount(bool _realtive, int _hqLevel)
	{
		int result = 0;
		// Returns 0 when stages is null, in either mode.
		if (stages != null)
		{
			if (!_realtive)
			{
				result = stages.Length;
			}
			else
			{
				result = 0;
				for (int i = 0; i < stages.Length; i++)
				{
					if (stages[i].StageCanBePlayed(i, _hqLevel))
					{
						result++;
					}
				}
				// Discards the playable count, so relative and absolute both return stages.Length,
				// as the summary says.
				result = stages.Length;
			}
		}
		return result;
	}

	/// <summary>
	/// Only relatives to any stage
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public int GetNextStageIndex(int _currentStageIndex, int _hqLevel)
	{
		// Stays at the current index if no later stage is playable.
		int result = _currentStageIndex;
		int i = _currentStageIndex + 1;
		for (; i < stages.Length; i++)
		{
			if (stages[i].StageCanBePlayed(_currentStageIndex, _hqLevel))
			{
				result = i;
				break;
			}
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void CountAndSetConsecutiveStages()
	{
		int consecutiveCounter = 1;
		for (int i = 0; i < stages.Length; i++)
		{
			if (!stages[i].isCheckpoint)
			{
				stages[i].indexInSequence = consecutiveCounter - 1; //it's 0 only on the first, but will be 1 on the second and so forth!
				consecutiveCounter++;
			}
			else
			{
				stages[i].indexInSequence = 0;
				// A checkpoint with no plain stages before it is left with consecutiveStages
				// unset. Plain stages after the last checkpoint are never given a run length.
				if (consecutiveCounter > 1)
				{
					// The counter is one more than the number of plain stages in the run, so this
					// goes back to the first of them.
					int theFirstConsecutiveStageIndex = i - (consecutiveCounter - 1);
					for (int j = theFirstConsecutiveStageIndex; j <= i; j++)
					{
						stages[j].consecutiveStages = consecutiveCounter;
					}
					consecutiveCounter = 1;
				}
			}
		}
	}
	#endregion

	#region Utility methods to generate snapshot data
	/// <summary>
	/// Only converts the extra rewards 
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public RewardsRegistry ConvertExtraRewardsInRewardsRegistry(Stage _stage)
	{
		RewardsRegistry result = null;


		// Null or empty extraFixedRewards gives a null registry, not an empty one.
		if (_stage.extraFixedRewards != null && _stage.extraFixedRewards.Length > 0)
			result = GiftManager.Instance.CreateGiftRegistry(string.Empty, _stage.extraFixedRewards);

		return result;
	}
	#endregion
}
