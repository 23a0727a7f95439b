using System.Collections.Generic;
using UnityEngine;
using System;
using GameSparks.Api.Requests;
using System.Linq;

/// <summary>
/// Matchs factory.
/// Creates all matchs used on the game:
/// Multiplayer, single player missions, single player challenge... 
/// </summary>
public partial class MatchsFactory : MonoBehaviour
{
    public float[] costDifficultyMultipliers;
    public AnimationCurve fameModiferByCombatDifficulty;
    public AnimationCurve powerDifferenceFactorCurve;

    public static readonly int BASE_COMBAT_FAME;
    public static readonly int BASE_XP_PER_COMBAT;
    public static readonly int GAIN_XP_LEVEL_MARGIN;
    private static readonly string[] NAMES;
    private static readonly string[] SURNAMES;

    public DevelopmentMatch defaultDevelopmentMatch;
    public FighterPresetSO defaultFighterPresetForDummyOnlineMatches;
    public AnimationCurve difficultyProbabilityCurve;
    public LeagueEvent leagueEvent;
    public AnimationCurve lifeAfterCombatCurve;
    public float loseExpMultiplier;
    public MultiChestsController multiChestController;
    public AnimationCurve onlineHardCoinsRewardBasedOnEnemyLife;
    public AnimationCurve powerDifficultyVariation;
    public float powerMultForEasy;
    public float powerMultForHard;
    public float powerMultForNormal;
    public RewardsAndCostsForRandomMissions rewardsAndCostsforRandomMissions;
    public RewardCollection tokenRewardForEpicRandoMatches;
    public RewardCollection tokenRewardForHardRandoMatches;
    public RewardCollection tokenRewardForNormalRandoMatches;
    public ScenarioTrapPreset trapPresetWithNoTraps;
    public AnimationCurve xpModiferByCombatDifficulty;

    //Singleton
    public static MatchsFactory Instance { get; private set; }
    /// <summary>
    /// This is set only at the end of ProcessMatch, after rewards and event progress are applied
    /// and before the save.
    /// </summary>
    public MatchResult LastMatchResult { get; private set; }

    [SerializeField] private FighterStatsMonobehaviourWrapper exampleFighterStats = null;

    #region ENEMY_GENERATION_CONSTANTS
    /// <summary>
    /// <c>MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL</c> Max variation to the average metalevel for dummy online matchs when the dificulty is normal.
    /// <c>MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL</c> Min variation to the average metalevel for dummy online matchs when the dificulty is normal.
    /// <c>MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD</c> Max variation to the average metalevel for dummy online matchs when the dificulty is hard.
    /// <c>MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD</c> Min variation to the average metalevel for dummy online matchs when the dificulty is hard. 
    /// <c>MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC</c> Max variation to the average metalevel for dummy online matchs when the dificulty is epic.
    /// <c>MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC</c> Min variation to the average metalevel for dummy online matchs when the dificulty is epic.
    /// <c>CITY_LEVEL_TO_NORMAL_ENEMY_NUMBER</c> The player needs this city level to generat 3 fighters in normal difficulty.
    /// <c>powerMultForEasy</c> Power multiplier for easy matchs
    /// <c>powerMultForNormal</c> Power multiplier for normal matchs.
    /// <c>powerMultForHard</c> Power multiplier for hard matchs.
    /// <c>BASE_COMBAT_FAME</c> The basic fame when a match finish
    /// <c>BASE_XP_PER_COMBAT</c> The basic xp a fighter will gain on a match if everything goes right
    /// <c>GAIN_XP_LEVEL_MARGIN</c> When a fighter is too high in level compared to its metal level it won't gain any xp.
    /// </summary>
    private static int MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
    private static int MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
    private static int MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD;
    private static int MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD;
    private static int MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC;
    private static int MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC;
    /// <summary>
    /// Unity does not serialize static fields, so this value comes only from the static
    /// constructor.
    /// </summary>
    [Tooltip("The player needs this city level to generate up to 3 fighters in normal difficulty")]
    private static int CITY_LEVEL_TO_NORMAL_ENEMY_NUMBER;
    
    #endregion

    private void Awake()
    {
        // Every generation path calls through Instance, so this component must wake before any
        // match is built; a later instance replaces an earlier one.
        Instance = this;
    }

    #region GENERATION METHODS


    /// <summary>
    /// THE method, given a base match generates a match snapshot
    /// </summary>
    /// <param name="_baseMatch"> any match derived from BaseMatch </param>
    /// <param name="_difficulty"> the difficulty to play</param>
    /// <param name="_complete"> if true the snapshot is completed with its combat mode </param>
    /// <param name="_generationData"> an optional class to generate custom snapshot data </param>
    /// <returns>A MatchSnapshot</returns>
    public MatchSnapshot GenerateMatchSnapshot(BaseMatch _baseMatch, MatchDifficulties _difficulty, bool _complete, GenerationDataForSnapshots _generationData = null)
    {
        // Types other than the three handled below leave the snapshot null.
        MatchSnapshot match = null;

        switch (_baseMatch.type)
        {
            case MatchTypes.SINGLE_PLAYER_EVENT:
                match = Instance.GenerateSinglePlayerEventMatch((SinglePlayerEventMatch)_baseMatch, _difficulty, _generationData);
                break;
            case MatchTypes.CAMPAIGN:
                match = Instance.GenerateCampaignMatch((CampaignMatch)_baseMatch, _difficulty);
                break;
            case MatchTypes.CHALLENGE:
                match = Instance.GenerateChallengeMatch((ChallengeMatch)_baseMatch, _baseMatch.scene, _difficulty);
                break;
            default:
                break;
        }

        if(_complete)
            CompleteSnapshotWithCombatMode(_baseMatch, ref match, false, _generationData);
        

        return match;
    }

    /// <summary>
    /// add to the snapshot the info for the multiple rounds if needed
    /// </summary>
    /// <param name="_match"> the base level configuration </param>
    /// <param name="_matchSnapshot"> the match snapshot</param>
    public void CompleteSnapshotWithCombatMode(BaseMatch _match, ref MatchSnapshot _matchSnapshot, bool _generatePlayerInfoAgain, GenerationDataForSnapshots _generationData = null)
    {
        //Update the player info before update the round (after the first match the player info could have changed)
        if (_generatePlayerInfoAgain)
            _matchSnapshot.playerInfo = GetPlayerInfo();

        // Season rewards must be decided before the combat mode runs, because each mode merges
        // liveEventFixedRewardsRegistry into the fixed rewards.
        ManageSeasonRewards(ref _matchSnapshot);

        switch (_match.mode)
        {
            case MatchMode.DEFAULT:
                DefaultCombatGeneration(ref _matchSnapshot, _match.GetCombatModeSO<DefaultCombatMode>(), _generationData);
                break;
            case MatchMode.ROUNDS:                
                RoundsCombatGeneration(ref _matchSnapshot, _match.GetCombatModeSO<RoundsCombatMode>(), _generationData);
                break;
            case MatchMode.RANDOM: 
                RandomCombatGeneration(ref _matchSnapshot, _match.GetCombatModeSO<RandomCombatMode>(), _generationData);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Generates a campaign match.
    /// It wont have the enemies instantiated, only the player
    /// </summary>
    /// <param name="_campaignMatch">Campaign match.</param>
    /// <param name="_difficulty">Difficulty.</param>
    public MatchSnapshot GenerateCampaignMatch(CampaignMatch _campaignMatch, MatchDifficulties _difficulty)
    {
        MatchSnapshot match = new MatchSnapshot();

        match.id = _campaignMatch.totalMissionIndex.ToString();
        match.missionNameKey = _campaignMatch.name;
        match.type = _campaignMatch.type;
        match.scene = _campaignMatch.scene;
        match.difficulty = _difficulty;
        match.originalBaseMatchReference = _campaignMatch.GetResourcesFolder();
        match.baseMatchName = _campaignMatch.name;
        match.date = DateTime.UtcNow;
        match.gameVersion = GameFSM.Instance.gameVersion;
        match.compatibilityVersion = GameFSM.Instance.compatibilityVersion;


        // The hash of the mission name seeds enemy generation, so replaying the same campaign
        // mission draws the same enemies; only randomSeed changes between attempts.
        match.fixedSeed = _campaignMatch.name.GetHashCode();
        // Casting Ticks to int keeps only the low 32 bits. The value changes on every tick and can
        // be negative.
        match.randomSeed = (int)DateTime.UtcNow.Ticks;

        SetSeed(match.fixedSeed);

        match.playerInfo = GetPlayerInfo();
        match.enemyInfo = GetEnemyInfoForAI();
        match.totalPower = _campaignMatch.GetTotalPower(_difficulty);
        match.lootMetaLevel = _campaignMatch.GetLootMetalevel(match);

        // Fixed rewards use the match loot level here; event matches add an extra offset instead.
        match.fixedRewardsLootMetalevel = match.lootMetaLevel;
        AddRoundToPlayerAndEnemy(match, match.totalPower, match.lootMetaLevel);

        match.costs = _campaignMatch.GetCosts(_difficulty);

        if (_campaignMatch.HasFixedRewards(_difficulty))
        {
            RewardsRegistry registry = new RewardsRegistry();
            registry.RegisterFixedRewardsHelper(_campaignMatch.GetFixedRewardsSkippingHardCoinsIfNeeded(match));
            match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
        }
        

        return match;
    }

    /// <summary>
    /// Given the challenge base match, returns a random match for the random mission system
    /// </summary>
    /// <param name="_randomBaseMatch"> the challenge base match</param>
    /// <param name="_scene">the scene to play</param>
    /// <param name="_difficulty">the difficulty to play</param>
    /// <param name="_endDate">the end date for the challenge</param>
    /// <returns>  a new match generated</returns>
    public RandomMatchSnapshot GenerateChallengeMatch(ChallengeMatch _randomBaseMatch, string _scene, MatchDifficulties _difficulty, DateTime? _endDate = null)
    {
        RandomMatchSnapshot snapshot = new RandomMatchSnapshot();
                        
        snapshot.id = _randomBaseMatch.GetName();
        snapshot.missionNameKey = "_CHALLENGE";
        snapshot.difficulty = _difficulty;
        snapshot.originalBaseMatchReference = _randomBaseMatch.GetResourcesFolder();
        snapshot.baseMatchName = _randomBaseMatch.name;
        snapshot.type = MatchTypes.CHALLENGE;

        snapshot.scene = _scene;
        snapshot.date = DateTime.UtcNow;
        snapshot.gameVersion = GameFSM.Instance.gameVersion;
        snapshot.compatibilityVersion = GameFSM.Instance.compatibilityVersion;
        snapshot.endDate = _endDate;

        // Challenges reseed from the clock on each generation, so two generations of the same
        // challenge differ.
        snapshot.fixedSeed = (int)DateTime.UtcNow.Ticks;
        // This value is drawn before SetSeed, so it comes from whatever state the global generator
        // was in, not from fixedSeed. The range is 0 to 9998, because the integer max is
        // exclusive.
        snapshot.randomSeed = UnityEngine.Random.Range(0, 9999);
        SetSeed(snapshot.fixedSeed);

        snapshot.playerInfo = GetPlayerInfo();
        snapshot.enemyInfo = GetEnemyInfoForAI();

        snapshot.totalPower = _randomBaseMatch.GetTotalPower(snapshot.difficulty);
        snapshot.lootMetaLevel = _randomBaseMatch.GetLootMetalevel(snapshot);
        snapshot.fixedRewardsLootMetalevel = snapshot.lootMetaLevel;

        // Challenges cost nothing to enter.
        snapshot.costs = new GFFResourcesCollection[0];

        // Base rewards come from the loot-level table, and only the first entry of the challenge's
        // fixedRewards is added on top.
        RewardsRegistry rewardsRegistry = GenerateFixedRewardsForRandomMatch(snapshot.fixedRewardsLootMetalevel);
        if (_randomBaseMatch.fixedRewards != null && _randomBaseMatch.fixedRewards.Count > 0)
        {
            rewardsRegistry.RegisterFixedRewardsHelper(_randomBaseMatch.fixedRewards[0].array);
        }

        RewardCollection specialTokenReward = null;
        switch(snapshot.difficulty)
        {
            case MatchDifficulties.NORMAL:
                specialTokenReward = tokenRewardForNormalRandoMatches;
                break;
            case MatchDifficulties.HARD:
                specialTokenReward = tokenRewardForHardRandoMatches;
                break;
            case MatchDifficulties.EPIC:
                specialTokenReward = tokenRewardForEpicRandoMatches;
                break;


        }

        rewardsRegistry.RegisterReward(specialTokenReward);

        snapshot.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(rewardsRegistry);


        return snapshot;
    }

    /// <summary>
    /// Generates a single player event match.
    /// </summary>
    /// <param name="_singlePlayerEventMatch">Single player event match.</param>
    /// <param name="_difficulty">Difficulty.</param>
    /// <param name="_generationData">Optional data to generate the match.</param>
    public MatchSnapshot GenerateSinglePlayerEventMatch(SinglePlayerEventMatch _singlePlayerEventMatch, MatchDifficulties _difficulty, GenerationDataForSnapshots _generationData = null)
    {
        MatchSnapshot match = new MatchSnapshot();

        SerializableLiveEvent currentEvent = LiveEventManager.Instance.currentEvent;
        match.id = _singlePlayerEventMatch.GetName();
        match.missionNameKey = currentEvent.GetTitleKey();
        match.difficulty = _difficulty;
        match.originalBaseMatchReference = _singlePlayerEventMatch.GetResourcesFolder();
        match.baseMatchName = _singlePlayerEventMatch.name;
        match.type = MatchTypes.SINGLE_PLAYER_EVENT;
        match.scene = _singlePlayerEventMatch.scene;
        match.date = DateTime.UtcNow;

        match.gameVersion = GameFSM.Instance.gameVersion;
        match.compatibilityVersion = GameFSM.Instance.compatibilityVersion;          
        match.playerInfo = GetPlayerInfo();
        match.enemyInfo = GetEnemyInfoForAI();
        match.liveEventId = currentEvent.GetEventDataID();
        match.stageIndex = _singlePlayerEventMatch.stageIndex;


        //ELO HANDLING
        EloConfiguration eloConfiguration = currentEvent.EloConfiguration;
        //if the event is using elo we will set the enemy difficulty ignoring the random generated difficulty, selecting the elo generated one.
        if (eloConfiguration != null && eloConfiguration.UseElo)
        {
            LiveEventData eventData = GameFSM.gameData.GetLiveEventData(currentEvent.GetId());
            if (eventData != null)
            {
                int playerCurrentElo = eventData.currentElo;
                float eloModifier = eloConfiguration.GetEloModifier(playerCurrentElo);
                // The modifier is left at its default when the event does not use Elo.
                match.m_eloModifier = eloModifier;
            }
            else
            {
                // The event uses Elo but has no saved data for the player yet, so no adjustment is
                // made.
                match.m_eloModifier = 1.0f;            
            }
        }

        //from here the seed generated randomly will give us the same result as the seed given

        int randomSeedToGenerateInThisMatch;
        // Without generation data the seed comes from the clock, so the match cannot be rebuilt;
        // with the same data, the same match is rebuilt.
        if (_generationData == null)
        {
            match.fixedSeed = (int)DateTime.UtcNow.Ticks;
            randomSeedToGenerateInThisMatch = match.fixedSeed;
        }
        else
        {
            // Each stage adds its index to the shared seed from the generation data. Stages of one
            // event therefore draw different enemies, and a given stage always redraws the same
            // ones.
            match.fixedSeed =  _generationData.fixedSeed + _singlePlayerEventMatch.stageIndex;
            randomSeedToGenerateInThisMatch = match.fixedSeed;
        }

        match.randomSeed = UnityEngine.Random.Range(0, 9999);
        SetSeed(randomSeedToGenerateInThisMatch);

        float difficultyProgress = 0.5f;

        //LOGIC OF DIFFICULTY IN ALL MATCHS
        // so we only generate the power values if this info was not sent from the server in the generation data
        if (_generationData == null || (_generationData.minPower == 0 && _generationData.maxPower == 0))
        {
            // This is the local path: power comes from the player's own fighters, and
            // difficultyProgress is returned for the loot level below.
            match.totalPower = GetCombatPowerBasedOnUserFighters(_singlePlayerEventMatch.useDifficultyBalance,
                 _singlePlayerEventMatch.difficultyBalance,
                  _difficulty, out difficultyProgress);
        }
        else
        {
            if (_singlePlayerEventMatch.useDifficultyBalance)
            {
                // This maps difficultyBalance from [-1, 1] to [0, 1]: -1 gives 0, 0 gives 0.5 and
                // 1 gives 1.
                difficultyProgress = (_singlePlayerEventMatch.difficultyBalance + 1.0f) / 2.0f;
            }
            else
            {
                // The curve is sampled in [-1, 1]. Halving its result and mirroring it by sign
                // moves progress toward the middle or toward the ends.
                float probabilityValue = UnityEngine.Random.Range(-1.0f, 1.0f);
                float probabilityDifficulty = Instance.GetDifficultyProbability(probabilityValue);

                // For a curve value of 0.2, a positive draw gives progress 0.9 and a negative one
                // gives 0.1. A curve value of 1 gives 0.5 on either side.
                if (probabilityValue > 0)
                {
                    difficultyProgress = 1.0f - (probabilityDifficulty / 2.0f);
                }
                else
                {
                    difficultyProgress = probabilityDifficulty / 2.0f;
                }
            }

            // Mathf.Lerp clamps progress to [0, 1]. With min 1000, max 2000 and progress 0.25 the
            // power is 1250; a powerModifier of 1.2 then gives 1500, truncated to int.
            match.totalPower = (int)Mathf.Lerp(_generationData.minPower, _generationData.maxPower, difficultyProgress);
            match.totalPower = (int)(match.totalPower * _singlePlayerEventMatch.powerModifier);
        }

        //at this point the difficulty is calculated by the power has been calculated so to get the same loot level as the player's fighters
        if (_generationData == null || (_generationData.minLootMetaLevel == 0 && _generationData.maxLootMetaLevel == 0))
        {
            match.lootMetaLevel = GetCombatLootMetalevelBasedOnUserFighters(difficultyProgress);
        }
        //both loot values were sent by the server, lets calculate our lootMetaLevel based on the server values
        else
        {
            // The same difficultyProgress drives power and loot, so a harder draw also raises the
            // loot level. For example, 4 to 10 at 0.5 gives 7.
            match.lootMetaLevel = (int)Mathf.Lerp(_generationData.minLootMetaLevel, _generationData.maxLootMetaLevel, difficultyProgress);
        }

        // The extra offset raises the fixed rewards only; the match loot level is unchanged.
        match.fixedRewardsLootMetalevel = match.lootMetaLevel + _singlePlayerEventMatch.extraFixedRewardsLootMetaLevel;
        // This value is drawn after SetSeed, so it follows from fixedSeed and from every draw made
        // since seeding.
        match.randomSeed = UnityEngine.Random.Range(0, 9999);
        // A single zero-gold cost makes event matches free to enter.
        match.costs = new GFFResourcesCollection[]{ new GFFResourcesCollection(ResourceTypes.GOLD, 0) };

        RewardsRegistry registry = GenerateFixedRewardsForRandomMatch(match.fixedRewardsLootMetalevel);
        match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);

        return match;
    }

    public void GenerateNewRoundSnapshot(MatchSnapshot _matchSnapshot, RoundsCombatMode _roundsCombatMode, int _roundIndex, List<Vector3> _occupiedPositions = null)
    {
        // Seeding with fixedSeed plus the round index gives each round its own stream and keeps it
        // repeatable. Regenerating round 2 of the same snapshot draws the same enemies, and rounds
        // 1 and 2 draw different ones.
        SetSeed(_matchSnapshot.fixedSeed + _roundIndex);

        int roundPower = _roundsCombatMode.GetRoundFinalPower(_roundIndex, _matchSnapshot.totalPower);
        int roundLootMetalevel = _roundsCombatMode.GetRoundFinalLootMetalevel(_roundIndex, _matchSnapshot.totalPower, _matchSnapshot.lootMetaLevel);

        // The round is added before any fighter so the fighters below register into it.
        AddRoundToPlayerAndEnemy(_matchSnapshot, roundPower, roundLootMetalevel);

        RoundParameters roundParameters = null;
        // Infinite modes use default round parameters on every round.
        if (_roundsCombatMode.infinite)
        {
            roundParameters = new RoundParameters();
        }
        else
        {
            // Rounds beyond the configured list reuse the parameters of the last one.
            int parametersIndex = _roundIndex;
            if (parametersIndex >= _roundsCombatMode.rounds.Length)
                parametersIndex = _roundsCombatMode.rounds.Length - 1;

            roundParameters = _roundsCombatMode.rounds[parametersIndex];
        }


        CombatLevelPreset combatLevelPreset = roundParameters.enemiesPreset;

        ScenarioTrapPreset trapPreset = null;
        // A trapsIndex of -1 means no trap preset was picked for this match.
        if (_matchSnapshot.trapsIndex != -1 && _roundsCombatMode.trapsPresets != null && _roundsCombatMode.trapsPresets.Length > 0)
        {
            trapPreset = _roundsCombatMode.trapsPresets[_matchSnapshot.trapsIndex];
        }


        if (combatLevelPreset != null)
        {
            RegisterFightersFromCombatLevelPreset(_matchSnapshot, trapPreset, combatLevelPreset, roundPower, _roundIndex, roundLootMetalevel, _occupiedPositions);
        }
        else
        {
            // Without an enemies preset, three random fighters split the round power. The division
            // truncates, so 1000 gives 333 each, where RandomCombatGeneration rounds up to 334.
            int numFighters = 3;
            int roundPowerPerFighter = (int)(roundPower / (float)numFighters);

            // Passing _occupiedPositions keeps the new fighters off cells that are already in use.
            RandomGeneratedFighterInfo[] fightersGeneratedInfo = GenerateRandomFighters(numFighters, roundLootMetalevel, trapPreset, roundPowerPerFighter, false, true, null, _occupiedPositions);
            foreach (RandomGeneratedFighterInfo generatedFighterInfo in fightersGeneratedInfo)
            {
                _matchSnapshot.AddFighter(generatedFighterInfo.FighterData, generatedFighterInfo.position, generatedFighterInfo.rotation, generatedFighterInfo.scale, _roundIndex);
            }
        }
    }

    /// <summary>
    /// Generates the match used to configure the player's own fighters for a multiplayer event
    /// </summary>
    /// <returns>The multiplayer event config match.</returns>
    /// <param name="_multiplayerEvent">Multiplayer event.</param>
    /// <param name="_serverDateTime">Server date time.</param>
    public MatchSnapshot GenerateMultiplayerEventConfigMatch(MultiplayerEvent _multiplayerEvent, DateTime _serverDateTime)
    {
        MultiplayerEventData multiEventData = GameFSM.gameData.SearchMultiplayerEvent(_multiplayerEvent.GetName());
        MatchSnapshot match = new MatchSnapshot();

        match.playerInfo = GetPlayerInfo();
        match.enemyInfo = GetEnemyInfoForAI();

        // _isPlayer true keeps the player's fighters' current health. The difficulty is NONE
        // because this match only sets up the player's own fighters.
        GeneratePartialOnlineMatch(ref match, _multiplayerEvent, multiEventData, MatchDifficulties.NONE, GameFSM.gameData.fighters, _serverDateTime, GameFSM.userSaveGame.GetUserInfo(), true);

        // The type is set after GeneratePartialOnlineMatch, which writes MULTIPLAYER into it.
        match.type = MatchTypes.MULTIPLAYER_EVENT_CONFIG;
        
        return match;
    }


    /// <summary>
    /// Generates the online match snapshot, now the online modules handle combat processing and generation all on a server, and this module only receives the match with all combatData
    /// </summary> 
    /// <returns>The online match.</returns>
    /// <param name="_event">Event.</param>
    /// <param name="_enemyUserInfo">Enemy user info.</param>
    /// <param name="_enemyEventData">Enemy event data.</param>
    /// <param name="_enemyGameData">Enemy game data. Relative Data of the enemy, that will be used to generate a snapshot with info for local generation of matches.</param>
    /// <param name="_difficulty">Difficulty.</param>
    public MatchSnapshot GenerateOnlineMatch(MultiplayerEvent _event, UserInfo _enemyUserInfo, MultiplayerEventData _enemyEventData, GameData _enemyGameData, MatchDifficulties _difficulty, DateTime _serverDateTime, string _idOfMatchSummaryIfRenvenge)
    {
        MatchSnapshot match = new MatchSnapshot();

        match.playerInfo = GetPlayerInfo();
        // The enemy is a real user, built from their saved data rather than the AI placeholder.
        match.enemyInfo = GetUserInfo(_enemyUserInfo, _enemyGameData);

        match.fixedSeed = (int)DateTime.UtcNow.Ticks;
        // Online matches use one clock value for both seeds.
        match.randomSeed = match.fixedSeed;

        float eloModifier = 1.0f;
        // Without a MultiplayerManager the Elo modifier stays neutral at 1.
        if (MultiplayerManager.Instance != null)
        {
            eloModifier = MultiplayerManager.Instance.GetEloModifier();
        }

        match.m_eloModifier = eloModifier;

        if (!string.IsNullOrEmpty(_idOfMatchSummaryIfRenvenge))
        {
            match.matchResultSummaryIdWhenRevenge = _idOfMatchSummaryIfRenvenge;
        }


        // This runs before costs and rewards, so the match already has its id, type, scene and
        // difficulty when those are built.
        GeneratePartialOnlineMatch(ref match, _event, _enemyEventData, _difficulty, _enemyGameData.fighters, _serverDateTime, _enemyUserInfo, false);

        match.costs = _event.GetCosts(_difficulty);
        RewardsRegistry registryForCombat = new RewardsRegistry();
        registryForCombat.RegisterFixedRewardsHelper(_event.GetFixedRewardsSkippingHardCoinsIfNeeded(match));
        match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registryForCombat);

        // This runs after the event's fixed rewards are registered, so any season tokens are
        // merged into them below.
        ManageSeasonRewards(ref match);
                
        //only store fixed rewards when they are obtained by hte player
        if(match.liveEventFixedRewardsRegistry != null && match.liveEventFixedRewardsRegistry.HasRewards())
        {
            RewardsRegistry registry = match.liveEventFixedRewardsRegistry.LoadRegistry();
            // registryForCombat still holds the event's fixed rewards, so the merged registry
            // keeps both sets.
            registryForCombat.Merge(registry);
            match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registryForCombat);
        }


        match.lootMetaLevel = _event.GetLootMetalevel(match);
        match.fixedRewardsLootMetalevel = match.lootMetaLevel;
        AddRoundToPlayerAndEnemy(match, match.totalPower, match.lootMetaLevel);
        
        return match;
    }

    public MatchSnapshot GenerateOnlineMatchWithDummyEnemy(MultiplayerEvent _event, DateTime _serverDateTime, MatchDifficulties _difficulty)
    {
        MatchSnapshot match = new MatchSnapshot();

        match.playerInfo = GetPlayerInfo();

        // With an average metalevel of 10 on HARD, the fighters get 13. The value is floored at 0,
        // and only the loot level is capped at the game's max metalevel; fighters keep the
        // uncapped value.
        int userLevel = GameFSM.gameData.GetBestFightersAverageMetalevel();
        float difficultyMetalevelVariation = GetMetaLevelDifficultyVariationForDummyEnemies(_difficulty);        
        int fightersMetalevel = Mathf.RoundToInt(userLevel + difficultyMetalevelVariation);
        fightersMetalevel = Mathf.Clamp(fightersMetalevel, 0, int.MaxValue);
        match.lootMetaLevel = Mathf.Min(fightersMetalevel, FighterManager.GetMaxMetalevel(true));
        match.fixedRewardsLootMetalevel = match.lootMetaLevel;

        // The dummy's name, fame and stats draw from the global generator, which no SetSeed call
        // in this method has reset.
        match.enemyInfo = GenerateDummyPlayer(match.playerInfo, _difficulty);

        match.fixedSeed = (int)DateTime.UtcNow.Ticks;
        match.randomSeed = match.fixedSeed;

        MultiplayerEvent.SeasonConfig config = _event.GetCurrentSeasonConfig(GameFSM.userSaveGame.GetUserInfo(), _serverDateTime);
        // true marks fightersMetalevel as a metalevel, not a power; false keeps these fighters
        // from being marked as AI.
        RandomGeneratedFighterInfo[] fightersRandomInfo = GenerateRandomFighters(3, match.lootMetaLevel, config.trapPreset, fightersMetalevel, true,false,  defaultFighterPresetForDummyOnlineMatches);

        // Partial generation looks fighters up by id in an event config. A throwaway config is
        // therefore built whose fighterIds match the generated FighterData.
        MultiplayerEventData m_multiplayerEventData = new MultiplayerEventData();
        m_multiplayerEventData.eventId = _event.GetName();
        List<FighterData> fighterDataList = new List<FighterData>();
        
        float m_eloModifier = 1.0f;
        if (MultiplayerManager.Instance != null)
        {
            m_eloModifier = MultiplayerManager.Instance.GetEloModifier();
        }

        match.m_eloModifier = m_eloModifier;
        //need the generated fighters round trip for the multiplayerdata which is serialized, but when we are playing with fake dummy players, we wont use any of the personal
        //data previously created for any specific fighter(stats,glyphs, or equipment).
        for (int i = 0; i < fightersRandomInfo.Length; i++)
        {
            RandomGeneratedFighterInfo randomGeneratedFighterInfo = fightersRandomInfo[i];
            MultiplayerEventData.FighterEventConfig fighterConfig = new MultiplayerEventData.FighterEventConfig();
            fighterConfig.fighterId = randomGeneratedFighterInfo.FighterData.id;
            fighterConfig.fighterPosition = randomGeneratedFighterInfo.position;
            fighterConfig.fighterYRotation = randomGeneratedFighterInfo.rotation.eulerAngles.y;
            m_multiplayerEventData.fightersConfig.Add(fighterConfig);
            fighterDataList.Add(randomGeneratedFighterInfo.FighterData);
        }

        // The player's own user info is passed as _who, so the id and the season config follow the
        // player, not the dummy.
        GeneratePartialOnlineMatch(ref match, _event, m_multiplayerEventData, _difficulty, fighterDataList, _serverDateTime, GameFSM.userSaveGame.GetUserInfo(), false);


        match.costs = _event.GetCosts(_difficulty);
        RewardsRegistry registry = new RewardsRegistry();
        registry.RegisterFixedRewardsHelper(_event.GetFixedRewardsSkippingHardCoinsIfNeeded(match));
        match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);

        ManageSeasonRewards(ref match);

        if (match.liveEventFixedRewardsRegistry != null && match.liveEventFixedRewardsRegistry.HasRewards())
        {
            RewardsRegistry seasonRegistry = match.liveEventFixedRewardsRegistry.LoadRegistry();
            registry.Merge(seasonRegistry);
            match.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
        }

        AddRoundToPlayerAndEnemy(match, match.totalPower, match.lootMetaLevel);
        
        return match;
    }

    /// <summary>
    /// Used to generate the common properties for player VS player matches, we only need to pass a differnt event config or enemy info
    /// </summary>
    /// <param name="_newMatch">New match.</param>
    /// <param name="_enemyMultiplayerEventData">Multiplayer event data.</param>
    /// <param name="_fighters">Fighters.</param>
    /// <param name="_serverDateTime">Server date time.</param>
    public void GeneratePartialOnlineMatch(ref MatchSnapshot _newMatch, MultiplayerEvent _multiplayerEvent, MultiplayerEventData _enemyMultiplayerEventData,
                                                                             MatchDifficulties _difficulty, List<FighterData> _fighters, DateTime _serverDateTime, UserInfo _who, bool _isPlayer)
    {
        // Round 0 is created on both sides with zero power and loot before the fighters below are
        // added with round index 0.
        AddRoundToPlayerAndEnemy(_newMatch, 0, 0);

        // The id has minute resolution, so two matches by the same user in the same event and
        // minute share an id.
        _newMatch.id = string.Format("{0}_{1}_{2}", _multiplayerEvent.GetName(), _who.GetUserId(), _serverDateTime.ToString("dd_MM_yyyy_HH_mm"));
        _newMatch.missionNameKey = _multiplayerEvent.eventNameKey;
        _newMatch.difficulty = _difficulty;
        _newMatch.originalBaseMatchReference = _multiplayerEvent.GetResourcesFolder();
        _newMatch.baseMatchName = _multiplayerEvent.GetType().ToString();
        _newMatch.type = MatchTypes.MULTIPLAYER;
        // ToUniversalTime treats an Unspecified Kind as local time.
        _newMatch.date = _serverDateTime.ToUniversalTime();
        _newMatch.gameVersion = GameFSM.Instance.gameVersion;
        _newMatch.compatibilityVersion = GameFSM.Instance.compatibilityVersion;

        MultiplayerEvent.SeasonConfig currentSeasonConfig = _multiplayerEvent.GetCurrentSeasonConfig(_who, _serverDateTime);
        _newMatch.scene = currentSeasonConfig.levelName;

        if (_enemyMultiplayerEventData != null)
        {
            // Once the enemy's event data is outdated, every fighter ignores its configured
            // position and takes its safe cell.
            bool finalCombat = _enemyMultiplayerEventData.IsOutdated(_who, _multiplayerEvent, _serverDateTime);
            bool randomPositions = _multiplayerEvent.useRandomPositionsForEnemyGladiators;

            //get the safe positions for every configured fighter
            ScenarioTrapPreset.TrapSafeCell[] safeCellsWhenCompletedCombats = null;
            

            // The no-trap preset still supplies safe cells, so every configured fighter has a
            // fallback cell.
            if (currentSeasonConfig.trapPreset != null)
            {
                // There is one safe cell per configured fighter, indexed like fightersConfig, so
                // the fighter at index j falls back to cell j.
                ScenarioTrapPreset.TrapSafeCell[] safeCells = currentSeasonConfig.trapPreset.GetSafeCells(_enemyMultiplayerEventData.fightersConfig.Count, null);
                safeCellsWhenCompletedCombats = safeCells;

            }
            else if (currentSeasonConfig.trapPreset == null)
            {
                ScenarioTrapPreset.TrapSafeCell[] safeCells = trapPresetWithNoTraps.GetSafeCells(_enemyMultiplayerEventData.fightersConfig.Count, null);
                safeCellsWhenCompletedCombats = safeCells;
            }

            //this is optimistic aproach
            for (int j = 0; j < _enemyMultiplayerEventData.fightersConfig.Count; j++)
            {
                MultiplayerEventData.FighterEventConfig fighterConfig = _enemyMultiplayerEventData.fightersConfig[j];
                FighterData fighterData = _fighters.Find(x => x.id == fighterConfig.fighterId);
                
                // A config whose fighter is not in _fighters is skipped, and its safe cell goes
                // unused.
                if (fighterData == null)
                    continue;

                Quaternion rotation = Quaternion.identity;
                Vector3 newPosition = Vector3.zero;


                if (!finalCombat)
                {
                    //keep the configured position if it is safe, otherwise use a safe cell
                    ScenarioTrapPreset trapMatrix = currentSeasonConfig.trapPreset ?? trapPresetWithNoTraps;
                    bool positionIsSafe = trapMatrix.IsSafeCell(fighterConfig.fighterPosition);

                    if (positionIsSafe)
                    {

                        // The configured Y rotation turns about Vector3.down, which negates it, on
                        // top of a 90° turn about up. The final yaw is 90 - fighterYRotation, so 0
                        // faces 90° and 90 faces 0°.
                        rotation = Quaternion.AngleAxis(fighterConfig.fighterYRotation, Vector3.down)
                            * Quaternion.AngleAxis(90, Vector3.up);
                        newPosition = fighterConfig.fighterPosition;
                    }
                    else
                    {
                        rotation = safeCellsWhenCompletedCombats[j].GetRotation();
                        newPosition = safeCellsWhenCompletedCombats[j].position;
                    }

                }
                else if (finalCombat)
                {
                    rotation = safeCellsWhenCompletedCombats[j].GetRotation();
                    newPosition = safeCellsWhenCompletedCombats[j].position;

                }
                

                // This mutates the FighterData held in _fighters, so enemy fighters always start
                // the match at full health.
                if (!_isPlayer)
                    fighterData.normalizedHealth = 1;

                _newMatch.AddFighter(fighterData, newPosition, rotation, 1, 0, _isPlayer);
            }
        }

        RegisterTrapsFromTrapsPreset(_newMatch, currentSeasonConfig.trapPreset, false);              
    }

    public MatchSnapshot GenerateDefaultDevelopmentMatch(MatchDifficulties _difficulty)
    {
        MatchSnapshot match = new MatchSnapshot();

        match.id = "development";
        match.missionNameKey = "development";
        match.type = defaultDevelopmentMatch.type;
        match.originalBaseMatchReference = defaultDevelopmentMatch.GetResourcesFolder();
        match.baseMatchName = defaultDevelopmentMatch.name;
        match.date = DateTime.UtcNow;
        match.gameVersion = GameFSM.Instance.gameVersion;
        match.compatibilityVersion = GameFSM.Instance.compatibilityVersion;
        match.totalPower = defaultDevelopmentMatch.basePower;
        match.playerInfo = GetPlayerInfo();
        match.enemyInfo = GetEnemyInfoForAI();

        match.fixedSeed = defaultDevelopmentMatch.fixedSeed;
        match.randomSeed = defaultDevelopmentMatch.randomSeed;


        match.costs = defaultDevelopmentMatch.GetCosts(_difficulty);

        // Development matches use loot metalevel 1 for their round.
        AddRoundToPlayerAndEnemy(match, match.totalPower, 1);

        return match;
    }

    public MatchSnapshot GenerateDummyMatch(string _scenario, ScenarioTrapPreset _trapPresets, List<FighterData> _fighters)
    {
        MatchSnapshot match = new MatchSnapshot();

        match.id = "development";
        match.missionNameKey = "development";
        match.type = defaultDevelopmentMatch.type;
        match.originalBaseMatchReference = defaultDevelopmentMatch.GetResourcesFolder();
        match.baseMatchName = defaultDevelopmentMatch.name;
        match.date = DateTime.UtcNow;
        match.gameVersion = GameFSM.Instance.gameVersion;
        match.compatibilityVersion = GameFSM.Instance.compatibilityVersion;
        match.scene = _scenario;
        match.totalPower = defaultDevelopmentMatch.basePower;
        match.playerInfo = GetPlayerInfo();
        match.enemyInfo = GetEnemyInfoForAI();

        match.fixedSeed = (int)DateTime.UtcNow.Ticks;
        match.randomSeed = match.fixedSeed;

        match.costs = defaultDevelopmentMatch.GetCosts(MatchDifficulties.NORMAL);

        AddRoundToPlayerAndEnemy(match, match.totalPower, 1);

        if (_trapPresets != null)
        {
            RegisterTrapsFromTrapsPreset(match, _trapPresets, false);
            //pass _fighters and later change its ids
            ScenarioTrapPreset.TrapSafeCell[] safeCells = _trapPresets.GetSafeCells(_fighters.Count);
            for (int i = 0; i < _fighters.Count; i++)
            {
                // Copies with new GUIDs let one fighter list be reused without id clashes, and the
                // originals stay untouched.
                FighterData testFighterData = _fighters[i].CreateCopy();
                testFighterData.id = Guid.NewGuid().ToString();             
                Quaternion rotation = safeCells[i].GetRotation();

                match.AddFighter(testFighterData, safeCells[i].position, rotation, 1, 0);
            }
        }
        else
        {
            // A yaw of 270 turns the fighters placed on +X back toward the origin.
            Quaternion rotation = Quaternion.Euler(0, 270, 0);
            
            Vector3[] trianglePositions = new Vector3[3] { Vector3.right * 5, Vector3.right * 5 + Vector3.forward * 3, Vector3.right * 5 + Vector3.forward * -3 };
            Vector3[] linePositions = new Vector3[2] { Vector3.right * 5 + Vector3.forward * 3, Vector3.right * 5 + Vector3.forward * -3 };            
            Vector3[] rowPositions = new Vector3[1] { Vector3.right * 5 };
            Vector3[] positionsData = null;
            // Without a trap preset, _fighters must hold 1 to 3 entries; other counts leave
            // positionsData null.
            if (_fighters.Count == 1)
                positionsData = rowPositions;
            else if (_fighters.Count == 2)
                positionsData = linePositions;
            else if (_fighters.Count == 3)
                positionsData = trianglePositions;
            //pass _fighters and later change its ids
            for (int i = 0; i < _fighters.Count; i++)
            {
                FighterData testFighterData = _fighters[i].CreateCopy();
                testFighterData.id = Guid.NewGuid().ToString();
                match.AddFighter(testFighterData, positionsData[i], rotation, 1, 0);
            }
        }         

        return match;
    }


    #endregion
    #region MATCH_MODE_METHODS

    /// <summary>
    /// Called when a defaut single player match with 1 round it's generated
    /// </summary>
    /// <param name="_matchSnapshot"> the current match</param>
    /// <param name="_defaultCombat"> the defautl match information</param>
    public void DefaultCombatGeneration(ref MatchSnapshot _matchSnapshot, DefaultCombatMode _defaultCombat, GenerationDataForSnapshots _generationData = null)
    {
        // Fighters are registered before traps. A null trapsPreset places them on the trapless
        // layout and adds no traps.
        RegisterFightersFromCombatLevelPreset(_matchSnapshot, _defaultCombat.trapsPreset, _defaultCombat.enemiesPreset, _matchSnapshot.totalPower, 0, _matchSnapshot.lootMetaLevel);
        RegisterTrapsFromTrapsPreset(_matchSnapshot, _defaultCombat.trapsPreset, false);
        _matchSnapshot.mode = MatchMode.DEFAULT;
        
        // alreadyPlayed stays false when the base match cannot be loaded, and the season rewards
        // are then added.
        BaseMatch baseMatch = _matchSnapshot.LoadBaseMatch<BaseMatch>();
        bool alreadyPlayed = false;
        if (baseMatch != null)
            alreadyPlayed = baseMatch.IsAlreadyPlayed(_matchSnapshot.difficulty);
        //If the player had some season reward to get we only give it if the combat is not already played
        //This reward is not given in case it was played to avoid the situation of winning it on a played match running after 
        if (_matchSnapshot.liveEventFixedRewardsRegistry != null && _matchSnapshot.liveEventFixedRewardsRegistry.HasRewards() && !alreadyPlayed)
        {
            // The season rewards merge into the fixed rewards already on the snapshot, so both are
            // granted together.
            RewardsRegistry registry = _matchSnapshot.fixedRewardsRegistry.LoadRegistry();
            RewardsRegistry seasonFixedRewards = _matchSnapshot.liveEventFixedRewardsRegistry.LoadRegistry();

            registry.Merge(seasonFixedRewards);
            _matchSnapshot.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
        }
    }


    /// <summary>
    /// Rounds match with preconfigured levels, 
    /// the player and the computer fighters are generated randomly each round with set metalevel and power from the begining (no exp gain in combat)
    /// rounds played set depend on his total power and a bunch of parameters set in the roundsManager (more comments there)
    /// stores some percentage of info between rounds(similar as if he has 3 lives)
    /// </summary>
    /// <param name="_matchSnapshot"> the current match</param>
    /// <param name="_roundsCombatMode"> the typeof combat to be applied" </param>
    public void RoundsCombatGeneration(ref MatchSnapshot _matchSnapshot, RoundsCombatMode _roundsCombatMode, GenerationDataForSnapshots _generationData = null)
    {
        int hqLevel;

        if (_generationData != null)
        {
            // Generation data carries the HQ level it was built with, so rebuilding from the same
            // data yields the same round count even if the local HQ level has changed.
            hqLevel = _generationData.hqLevel;
        }
        else
        {
            hqLevel = GameFSM.gameData.GetHqLevel();
        }

        _matchSnapshot.mode = MatchMode.ROUNDS;

        //Create maxRounds
        _matchSnapshot.maxRounds = _roundsCombatMode.GetRoundsCount(true, hqLevel);
        bool trapsPresets = _roundsCombatMode.trapsPresets != null && _roundsCombatMode.trapsPresets.Length >= 1;
        ScenarioTrapPreset trapPreset = null;
        if (trapsPresets)
        {
            int trapPresetIndex = 0;
            trapPreset = _roundsCombatMode.GetRandomTrapPreset(out trapPresetIndex);
            RegisterTrapsFromTrapsPreset(_matchSnapshot, trapPreset, false);
            _matchSnapshot.trapsIndex = trapPresetIndex;
        }

        GenerateNewRoundSnapshot(_matchSnapshot, _roundsCombatMode, 0);

        //this has to be generated after the generateNewround because this function uses the generated random fighters power
        RewardsRegistry registry = GetAccumulatedFixedRewardsForRounds(_roundsCombatMode, _matchSnapshot,
            _matchSnapshot.totalPower, _matchSnapshot.fixedRewardsLootMetalevel, _matchSnapshot.maxRounds);

        //store at the end the fixed rewards, because we add the snapshot of the season top after this function
        _matchSnapshot.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
    }

    /// <summary>
    /// This mode is different than rounds, this creates fully random enemies combat simple
    /// </summary>
    /// <param name="_matchSnapshot">the current match</param>
    /// <param name="_randomCombatMode">the typeof combat to be applied</param>
    public void RandomCombatGeneration(ref MatchSnapshot _matchSnapshot, RandomCombatMode _randomCombatMode, GenerationDataForSnapshots _generationData = null)
    {
        _matchSnapshot.mode = MatchMode.RANDOM;

        // we want some randomess for the first emounter too, so we dont use the seed;
        _matchSnapshot.randomSeed = UnityEngine.Random.Range(0, 9999);

        // Seeding comes after randomSeed is drawn, so randomSeed stays unpredictable while the
        // enemies still repeat for a given fixedSeed.
        SetSeed(_matchSnapshot.fixedSeed);

        //needed to clear and regenerate, otherwise we get already generated values
        _matchSnapshot.ClearFightersAndRounds(true);
        _matchSnapshot.ClearFightersAndRounds(false);

        // After the clear, the single round is rebuilt with the match totals.
        AddRoundToPlayerAndEnemy(_matchSnapshot, _matchSnapshot.totalPower, _matchSnapshot.lootMetaLevel);

        ScenarioTrapPreset trapPreset = null;       
        bool trapsPresets = _randomCombatMode.trapsPresets != null && _randomCombatMode.trapsPresets.Length >= 1;

        if (trapsPresets)
        {
            int trapPresetIndex = 0;
            trapPreset = _randomCombatMode.GetRandomTrapPreset(out trapPresetIndex);
            RegisterTrapsFromTrapsPreset(_matchSnapshot, trapPreset, false);
            _matchSnapshot.trapsIndex = trapPresetIndex;

        }

        CombatLevelPreset combatLevelPreset = _randomCombatMode.enemiesPreset;
        if (combatLevelPreset != null)
        {
            RegisterFightersFromCombatLevelPreset(_matchSnapshot, trapPreset, combatLevelPreset, _matchSnapshot.totalPower, 0, _matchSnapshot.lootMetaLevel);
        }
        else
        {
            int fightersCount = 3;
            // Rounding up means 1000 gives 334 per fighter.
            int roundPowerPerFighter = Mathf.CeilToInt(_matchSnapshot.totalPower / (float)fightersCount);

            RandomGeneratedFighterInfo[] fightersGeneratedInfo = GenerateRandomFighters(fightersCount, _matchSnapshot.lootMetaLevel, trapPreset, roundPowerPerFighter, false, true, null, null);
            foreach (RandomGeneratedFighterInfo generatedFighterInfo in fightersGeneratedInfo)
            {
                _matchSnapshot.AddFighter(generatedFighterInfo.FighterData, generatedFighterInfo.position, generatedFighterInfo.rotation, generatedFighterInfo.scale, 0);
            }
        }

        if (_matchSnapshot.liveEventFixedRewardsRegistry != null && _matchSnapshot.liveEventFixedRewardsRegistry.HasRewards())
        {
            RewardsRegistry registry = _matchSnapshot.fixedRewardsRegistry.LoadRegistry();

            //if player ran has a season reward, wrap it in the fixed rewards snapshot, since it will not be auto given in random matches
            RewardsRegistry seasonFixedRewards = _matchSnapshot.liveEventFixedRewardsRegistry.LoadRegistry();

            List<RewardCollection> seasonRewards = seasonFixedRewards.GetAllRewardsInOrder();

            //we dont want to add the season rewards if the fixed rewards already have rewards of the same type
            bool validRegistry = true;
            for (int i = 0; i < seasonRewards.Count; i++)
            {
                int index = registry.GetNumberOfRewards(seasonRewards[i].rewardType);
                if (index > 0)
                {
                   validRegistry = false;
                   break;
                }
            }

            if (validRegistry)
            {
                registry.Merge(seasonFixedRewards);
                _matchSnapshot.fixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
            }
        }
    }
    #endregion MATCH_MODE_METHODS

    #region COMBAT_LEVEL_PRESET_METHODS

    /// <summary>
    /// Gets the power multiplier for the given difficulty.
    /// </summary>
    public float GetPowerMult(MatchDifficulties _difficulty)
    {
        // Difficulties other than NORMAL, HARD and EPIC get a multiplier of 0.
        float powerMult = 0f;

        switch (_difficulty)
        {
            case MatchDifficulties.NORMAL:
                powerMult = powerMultForEasy;
                break;
            case MatchDifficulties.HARD:
                powerMult = powerMultForNormal;
                break;
            case MatchDifficulties.EPIC:
                powerMult = powerMultForHard;
                break;
        }

        return powerMult;
    }

    /// <summary>
    /// This returns a factor, not an amount; callers multiply power by it, so 1000 at 1.2 gives
    /// 1200.
    /// </summary>
    public float GetPowerVariationByPower(float _power)
    {
        float variation = powerDifficultyVariation.Evaluate(_power);
        return variation;
    }

    public float GetDifficultyProbability(float _testValue)
    {
        float probability = difficultyProbabilityCurve.Evaluate(_testValue);
        return probability;
    }

    /// <summary>
    /// Registers the fighters from combat level preset.
    /// </summary>
    /// <param name="_match">Match.</param>
    /// <param name="_levelPreset">Level preset.</param>
    /// <param name="_power">Power.</param>
    /// <param name="_roundIndex">Round index.</param>
    /// <param name="_lootMetaLevel">Loot meta level.</param>
    private void RegisterFightersFromCombatLevelPreset(MatchSnapshot _match, ScenarioTrapPreset _trapPreset, CombatLevelPreset _levelPreset, int _power, int _roundIndex, int _lootMetaLevel, List<Vector3> _alreadyOccupiedPositions = null)
    {
        FighterManager fighterManager = FighterManager.Instance;

        if (_levelPreset == null)
        {
            return;
        }

        // Occupied positions force safe-cell placement, so new fighters avoid cells already taken.
        bool useRandomPositions = _levelPreset.randomPositions || _alreadyOccupiedPositions != null;
        int totalPositions = _levelPreset.fighterPositions.Count;

        ScenarioTrapPreset trapMatrix = null;
        if (_trapPreset != null)
        {
            trapMatrix = _trapPreset;
        }
        else
        {
            trapMatrix = trapPresetWithNoTraps;
        }

        List<Vector3> enemyPositions = new List<Vector3>();
        List<Quaternion> enemyRotations = new List<Quaternion>();


        if (useRandomPositions)
        {
            //we always want to have safePositions regardless if we have traps or not, so we have safe positions even when random positions are used
            ScenarioTrapPreset.TrapSafeCell[] safeCells = trapMatrix.GetSafeCells(totalPositions,_alreadyOccupiedPositions);

            // GetSafeCells must return at least one cell per preset position.
            for (int i = 0; i < _levelPreset.fighterPositions.Count; i++)
            {
                enemyPositions.Add(safeCells[i].position);
                enemyRotations.Add(safeCells[i].GetRotation());
            }

        }
        else
        {
            // The list starts with every preset position, so the replacements below avoid spots
            // other fighters may still use.
            List<Vector3> safeCells = new List<Vector3>();
            for (int i = 0; i < _levelPreset.fighterPositions.Count; i++)
            {
                safeCells.Add(_levelPreset.fighterPositions[i].position);
            }
            for (int i = 0; i < _levelPreset.fighterPositions.Count; i++)
            {
                CombatLevelPreset.FighterPosition fighterPosition = _levelPreset.fighterPositions[i];

                bool positionIsNearSafeCell = false;
                foreach (ScenarioTrapPreset.TrapSafeCell trapSafeposition in trapMatrix.safeCellList)
                {
                    float distanceFromPosition = (fighterPosition.position - trapSafeposition.position).sqrMagnitude;
                    // A squared distance below 4.5 means the position is within about 2.12 units
                    // of a safe cell.
                    if (distanceFromPosition < 4.5f)
                    {
                        positionIsNearSafeCell = true;
                        break;
                    }
                }

                if (!positionIsNearSafeCell)
                {
                    ScenarioTrapPreset.TrapSafeCell[] safePosition = trapMatrix.GetSafeCells(1, safeCells);

                    if (safePosition != null)
                    {
                        enemyPositions.Add(safePosition[0].position);
                        enemyRotations.Add(safePosition[0].GetRotation());
                        // The new cell is recorded so the next replacement does not reuse it.
                        safeCells.Add(safePosition[0].position);
                    }
                    else
                    {
                        // With no free safe cell, the preset position is kept even though it is
                        // off the safe grid.
                        enemyPositions.Add(fighterPosition.position);
                        enemyRotations.Add(fighterPosition.orientation);
                    }
                }
                else
                {
                    enemyPositions.Add(fighterPosition.position);
                    enemyRotations.Add(fighterPosition.orientation);
                }
            }
        }

        for (int i = 0; i < _levelPreset.fighterPositions.Count; i++)
        {
            CombatLevelPreset.FighterPosition fighterPosition = _levelPreset.fighterPositions[i];

            // For example, 1000 over 3 fighters gives 333, and 25 over 3 gives 8, which is raised
            // to the floor of 10.
            int powerPerFighter = Mathf.RoundToInt(_power / (float)_levelPreset.fighterPositions.Count);
            powerPerFighter = (int)Mathf.Clamp(powerPerFighter, 10, float.MaxValue);

            float powerMult = GetPowerMult(_match.difficulty);

            FighterManager.FighterGenerationOverrideFields overridableValuesForFightherData = new FighterManager.FighterGenerationOverrideFields(fighterPosition);
            FighterData fighterData = fighterManager.GenerateAIFighterData(fighterPosition.type, _lootMetaLevel, powerPerFighter, false, powerMult, fighterPosition.fighterPreset, true, 0, overridableValuesForFightherData);

            Vector3 position = enemyPositions[i];
            Quaternion rotation = enemyRotations[i];
            float fighterScale = fighterPosition.fighterScale;

            _match.AddFighter(fighterData, position, rotation, fighterScale, _roundIndex);


        }
    }

    /// <summary>
    /// Registers the traps from traps preset.
    /// </summary>
    /// <param name="_match">Match.</param>
    /// <param name="_trapsPreset">Traps preset.</param>
    private void RegisterTrapsFromTrapsPreset(MatchSnapshot _match, ScenarioTrapPreset _trapsPreset, bool _isPlayer)
    {
        // A null preset adds no traps.
        if(_trapsPreset == null)
        {
            return;
        }

        for(int i = 0; i < _trapsPreset.scenarioTraps.Count; i++)
        {
            ScenarioTrapPreset.TrapConfig trapConfig = _trapsPreset.scenarioTraps[i];
            _match.AddTrap(trapConfig, _isPlayer);
        }
    }

    #endregion COMBAT_LEVEL_PRESET_METHODS

    #region INFO_GENERATION_UTILS


    /// <summary>
    /// UnityEngine.Random is one global generator, so this seeding steers every later Random call
    /// in the game until something reseeds it. Draws that must repeat for a given seed therefore
    /// have to follow this call directly.
    /// </summary>
    private void SetSeed(int _fixedSeed)
    {
        UnityEngine.Random.InitState(_fixedSeed);
    }
  

    /// <summary>
    /// return a random difference with the max and min of the average users' metalevel for online dummy matches
    /// </summary>
    /// <returns>The metalevel difficulty variation for dummy enemies.</returns>
    private int GetMetaLevelDifficultyVariationForDummyEnemies(MatchDifficulties _difficulty)
    {
        int max;
        int min;

        int randomVariation;

        switch(_difficulty)
        {
            case MatchDifficulties.NORMAL:
                max = MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
                min = MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
                break;

            case MatchDifficulties.HARD:
                max = MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD;
                min = MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD;
                break;

            case MatchDifficulties.EPIC:
                max = MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC;
                min = MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC;
                break;

            default:
                max = MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
                min = MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL;
                break;
        }

        // Unity's integer Random.Range excludes max. NORMAL therefore yields -2 to 1, HARD always
        // 3 and EPIC 5 or 6.
        randomVariation = UnityEngine.Random.Range(min, max);

        return randomVariation;
    }

    /// <summary>
    /// Generates a number of fighter datas based in the power calculated
    /// </summary>
    /// <returns>list of fighters generated with his respectives positions.</returns>
    /// <param name="_numFighters">Number fighters.</param>
    /// <param name="_combatMetalevel">Combat metalevel.</param>
    /// <param name="_metaLevelOrPower">Metalevel or power of each fighter.</param>
    private RandomGeneratedFighterInfo[] GenerateRandomFighters(int _numFighters, int _combatMetalevel, ScenarioTrapPreset _scenarioTrapPreset, int _metaLevelOrPower, bool _isMetaLevel, bool _isAI, FighterPresetSO _fighterPreset = null, List<Vector3> _occupiedPositions = null)
    {
        FighterManager fighterManager = FighterManager.Instance;

        RandomGeneratedFighterInfo[] fightersGeneratedInfo = new RandomGeneratedFighterInfo[_numFighters];

        for (int i = 0; i < _numFighters; ++i)
        {
            //since we changed the ordering of generation, the randomness is constant if we have or not troops, and if we have troops we always change the reference for a safe cell.
            FighterData fighterData = fighterManager.GenerateAIFighterData(FighterTypes.ALL, _combatMetalevel, _metaLevelOrPower, _isMetaLevel, 1.0f, _fighterPreset, _isAI);

            RandomGeneratedFighterInfo fighterGeneratedInfo = new RandomGeneratedFighterInfo(fighterData);

            fightersGeneratedInfo[i] = fighterGeneratedInfo;
        }

        // Even without traps, positions still come from the safe cells of the trapless layout.
        if (_scenarioTrapPreset == null)
        {
            _scenarioTrapPreset = trapPresetWithNoTraps;
        }

        // GetSafeCells must return at least _numFighters cells.
        ScenarioTrapPreset.TrapSafeCell[] safeCells = _scenarioTrapPreset.GetSafeCells(_numFighters, _occupiedPositions);

        for(int i = 0; i < _numFighters; i++)
        {
            RandomGeneratedFighterInfo fighterGeneratedInfo = fightersGeneratedInfo[i];
            // Every generated fighter gets scale 1 and the rotation of its safe cell.
            fighterGeneratedInfo.position = safeCells[i].position;
            fighterGeneratedInfo.rotation = safeCells[i].GetRotation();
            fighterGeneratedInfo.scale = 1.0f;
        }

        return fightersGeneratedInfo;
    }

    /// <summary>
    /// Gets the combat power based on the user(player) own fighters
    /// </summary>
    /// <param name="_useDifficultyBalance">If set to <c>true</c> use difficulty balance.</param>
    /// <param name="_progress">Difficulty balance used when the balance is enabled.</param>
    /// <param name="_difficulty">Difficulty.</param>  
    /// <param name="_difficultyProgress">Difficulty progress.</param>
    public int GetCombatPowerBasedOnUserFighters(bool _useDifficultyBalance, float _progress, MatchDifficulties _difficulty, out float _difficultyProgress)
    {
        int generatedPower = 0;

        float probabilityDifficulty;
        float probabilityValue;

        int minPower;
        int maxPower;

        _difficultyProgress = 0.5f;

        // With an empty roster, power is 0 and progress stays 0.5.
        // GetCombatLootMetalevelBasedOnUserFighters then also returns 0.
        if (GameFSM.gameData.fighters.Count == 0)
            return generatedPower;


        float[] allPowerValues = new float[GameFSM.gameData.fighters.Count];

        for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
        {
            FighterData fighterData = GameFSM.gameData.fighters[i];

            var globalStatsBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(Instance.exampleFighterStats.fighterStats);

            // Each fighter is instantiated with the global stat bonus, so the power read from it
            // includes that bonus.
            GameObject fighterInstance = FighterManager.Instance.InstantiateFighter(fighterData, false, globalStatsBonus, new FIGHTER_PREFABS[1]);
            FighterStats fighterStats = fighterInstance.GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats;

            int power = fighterStats.GetPower(false);
            Destroy(fighterInstance);


            allPowerValues[i] = power;
        }

        // This is min(3, fighter count), so a team of two takes both fighters into each sum.
        int maxFighterPowersToTake = Mathf.Clamp(3, 0, GameFSM.gameData.fighters.Count);

        // With three fighters or fewer, the strongest and the weakest sets hold the same fighters,
        // so both sums are equal.
        float[] allPlayerMaxPowerValues = BravoMaths.GetNMaxValues(allPowerValues, maxFighterPowersToTake);
        float[] allPlayerMinPowerValues = BravoMaths.GetNMinValues(allPowerValues, maxFighterPowersToTake);

        float strongestFightersPower = 0f;
        for (int i = 0; i < allPlayerMaxPowerValues.Length; i++)
        {
            strongestFightersPower += allPlayerMaxPowerValues[i];
        }

        float weakestFightersPower = 0f;
        for (int i = 0; i < allPlayerMinPowerValues.Length; i++)
        {
            weakestFightersPower += allPlayerMinPowerValues[i];
        }

        //with less than 3 fighters the power is scaled up to a full team
        if (GameFSM.userSaveGame.GetUserInfo().GetLevel(true) >= CITY_LEVEL_TO_NORMAL_ENEMY_NUMBER)
        {
            // The scale-up applies only from city level CITY_LEVEL_TO_NORMAL_ENEMY_NUMBER upward.
            // For example, two fighters of 400 sum to 800, which is scaled to 1200.
            int count = GameFSM.gameData.fighters.Count;
            if (count == 1)
            {
                strongestFightersPower *= 3f;
                weakestFightersPower *= 3f;
            }
            if (count == 2)
            {
                strongestFightersPower *= 1.5f;
                weakestFightersPower *= 1.5f;
            }
        }

        //max power is the strongest fighters power plus its variation
        maxPower = Mathf.RoundToInt(strongestFightersPower * Instance.GetPowerVariationByPower(strongestFightersPower));

        //min power is the base power minus its variation, clamped to 100
        if (_difficulty == MatchDifficulties.NORMAL)
        {
            // NORMAL widens downward from the weakest fighters, giving min = weakest × (2 -
            // variation). For example, 1000 at a variation of 1.2 gives 800.
            float weakestPowerVariation = weakestFightersPower * (float)Instance.GetPowerVariationByPower(weakestFightersPower) - weakestFightersPower;
            minPower = Mathf.RoundToInt(weakestFightersPower - weakestPowerVariation);
        }
        else
        {
            // Other difficulties spread around the strongest fighters. For example, 1000 at 1.2
            // gives a max of 1200 and a min of 800.
            float strongestPowerVariation = strongestFightersPower * (float)Instance.GetPowerVariationByPower(strongestFightersPower) - strongestFightersPower;
            minPower = Mathf.RoundToInt(strongestFightersPower - strongestPowerVariation);
        }
        minPower = Mathf.Max(minPower, 100);

        // Both branches below overwrite this value.
        _difficultyProgress = 1.0f;

        if (_useDifficultyBalance)
        {
            // This maps _progress from [-1, 1] to [0, 1]: -1 gives 0, 0 gives 0.5 and 1 gives 1.
            _difficultyProgress = (1.0f + _progress) / 2.0f;
        }
        else
        {
            probabilityValue = UnityEngine.Random.Range(-1.0f, 1.0f);
            probabilityDifficulty = Instance.GetDifficultyProbability(probabilityValue);

            // For a curve value of 0.2, a positive draw gives progress 0.9 and a negative one
            // gives 0.1. A curve value of 1 gives 0.5 whatever the sign.
            if (probabilityValue > 0)
            {
                _difficultyProgress = 1.0f - (probabilityDifficulty / 2.0f);
            }
            else
            {
                _difficultyProgress = probabilityDifficulty / 2.0f;
            }
        }

        // Progress chooses a point between the bounds; min 800, max 1200 and progress 0.25 give
        // 900.
        generatedPower = Mathf.RoundToInt(Mathf.Lerp(minPower, maxPower, _difficultyProgress));

        return generatedPower;
    }

    /// <summary>
    /// Gets the combat loot metalevel based on the user(player) own fighters
    /// </summary>
    /// <param name="_difficultyProgress">Difficulty progress.</param>
    public int GetCombatLootMetalevelBasedOnUserFighters(float _difficultyProgress)
    {
        int minMetaLootLevel;
        int maxMetaLootLevel;
        int generateLootLevel = 0;

        if (GameFSM.gameData.fighters.Count == 0)
            return generateLootLevel;

        float[] allMetaLootValues = new float[GameFSM.gameData.fighters.Count];

        for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
        {
            FighterData fighterData = GameFSM.gameData.fighters[i];

            int metaLootLevel = fighterData.GetMetaLevel(false);
         
            allMetaLootValues[i] = metaLootLevel;
        }

        int maxFighterMetaLootValuesToTake = Mathf.Clamp(3, 0, GameFSM.gameData.fighters.Count);

        float[] allPlayerMaxMetalootValues = BravoMaths.GetNMaxValues(allMetaLootValues, maxFighterMetaLootValuesToTake);
        float[] allPlayerMinMetalootValues = BravoMaths.GetNMinValues(allMetaLootValues, maxFighterMetaLootValuesToTake);

        maxMetaLootLevel = 0;
        for (int i = 0; i < allPlayerMaxMetalootValues.Length; i++)
        {
            maxMetaLootLevel += (int)allPlayerMaxMetalootValues[i];
        }

        minMetaLootLevel = 0;
        for (int i = 0; i < allPlayerMinMetalootValues.Length; i++)
        {
            minMetaLootLevel += (int)allPlayerMinMetalootValues[i];
        }

        //the metalevels are averaged over a full team of three fighters
        float minNormalizedMetaLootLevel = minMetaLootLevel / 3f;
        float maxNormalizedMetaLootLevel = maxMetaLootLevel / 3f;

        // The sum is divided by 3 even with fewer fighters. One fighter at metalevel 9 gives min =
        // max = 3.
        generateLootLevel = Mathf.RoundToInt(Mathf.Lerp(minNormalizedMetaLootLevel, maxNormalizedMetaLootLevel, _difficultyProgress));

        return generateLootLevel;
    }


    #endregion INFO_GENERATION_UTILS

#region ROUNDS

    /// <summary>
    /// adds and rounds to the player and the enemy 
    /// </summary>
    /// <param name="_matchSnapshot"></param>
    /// <param name="_combatPower"></param>
    /// <param name="_combatLootMetalevel"></param>
    private void AddRoundToPlayerAndEnemy(MatchSnapshot _matchSnapshot, int _combatPower, int _combatLootMetalevel)
    {
        //create an empty roundSnapshot for the player
        RoundSnapshot roundSnapshot;
        // The player's round carries no power or loot; only the enemy round stores them.
        roundSnapshot = new RoundSnapshot();  
        
        //the combat power set at the begining of this round
        int roundCombatPower = _combatPower;
        //the combat loot metalevel at the begining of this round
        int combatLootMetalevel = _combatLootMetalevel;
                
        // The player's round is added before the enemy's, so both sides hold the same round count.
        _matchSnapshot.AddNewRoundSnapshot(roundSnapshot, true);

        //the enemy round snapshot stores the power and the loot metalevel of the round
        RoundSnapshot newRoundSnapshot = new RoundSnapshot();

        newRoundSnapshot.UpdatePower(roundCombatPower);
        newRoundSnapshot.UpdateLootMetaLevel(combatLootMetalevel);
        _matchSnapshot.AddNewRoundSnapshot(newRoundSnapshot, false);
    }

    /// <summary>
    /// Gets the accumulated fixed rewards for rounds.
    /// </summary>
    /// <returns>The accumulated fixed rewards for rounds.</returns>
    /// <param name="_roundsCombatMode">Rounds combat mode.</param>
    /// <param name="_basePower">Base power.</param>
    /// <param name="_lootMetaLevel">Loot meta level.</param>
    /// <param name="_wonRounds">Won rounds.</param>
    public RewardsRegistry GetAccumulatedFixedRewardsForRounds(RoundsCombatMode _roundsCombatMode, MatchSnapshot _matchSnapshot, int _basePower, int _lootMetaLevel, int _wonRounds)
    {
        RewardsRegistry registry = new RewardsRegistry();

        // Each round draws from the reward table at its own loot level, so later, stronger rounds
        // can add bigger rewards.
        for (int i = 0; i < _wonRounds; i++)
        {
            int currentLootMetaLevel = _roundsCombatMode.GetRoundFinalLootMetalevel(i, _basePower, _lootMetaLevel);

            RewardsRegistry roundRegistry = GenerateFixedRewardsForRandomMatch(currentLootMetaLevel);
            registry.Merge(roundRegistry);
        }

        //If there were modifiers while playing the game then they were added to the fixed rewargs registry of the snapshot
        BaseMatch baseMatch = _matchSnapshot.LoadBaseMatch<BaseMatch>();
        bool alreadyPlayed = false;
        if (baseMatch != null)
            alreadyPlayed = baseMatch.IsAlreadyPlayed(_matchSnapshot.difficulty);
        //If the player had some season reward to get we only give it if the combat is not already played
        //This reward is not given in case it was played to avoid the situation of winning it on a played match running after 
        if (_matchSnapshot.liveEventFixedRewardsRegistry != null && _matchSnapshot.liveEventFixedRewardsRegistry.HasRewards() && _wonRounds > 0 && !alreadyPlayed)
        {
            RewardsRegistry modifiersRegistry = _matchSnapshot.liveEventFixedRewardsRegistry.LoadRegistry();
            List<RewardCollection> modifiersRewards = modifiersRegistry.GetAllRewardsInOrder();

            for (int i = 0; i < modifiersRewards.Count; i++)
            {
                // Quantities scale with the round count, so 5 tokens over 3 rounds give 15. The
                // collections belong to the freshly loaded registry.
                modifiersRewards[i].quantity *= _wonRounds;
            }

            registry.Merge(modifiersRegistry);
        }

        return registry;
    }
    #endregion ROUNDS

    #region RANDOM

    /// <summary>
    /// Given a metalevel it returns the rewards that player should get in random matches.
    /// </summary>
    /// <returns>The fixed rewards for random match.</returns>
    /// <param name="_lootMetalevel">Loot metalevel.</param>
    private RewardsRegistry GenerateFixedRewardsForRandomMatch(int _lootMetalevel)
    {
        RewardsAndCostsForRandomMissions.Level metalevelInfo = null;

        // Loot levels past the table use its last row. _lootMetalevel must not be negative.
        if (_lootMetalevel >= rewardsAndCostsforRandomMissions.levels.Length)
            metalevelInfo = rewardsAndCostsforRandomMissions.levels[rewardsAndCostsforRandomMissions.levels.Length - 1];
        else
            metalevelInfo = rewardsAndCostsforRandomMissions.levels[_lootMetalevel];

        RewardsRegistry registry = new RewardsRegistry();
        registry.RegisterFixedRewardsHelper(metalevelInfo.fixedRewards.array);

        return registry;
    }

    #endregion RANDOM

    #region EVENT_PROCESSING
    /// <summary>
    /// if the player has a season mission
    /// </summary>
    /// <param name="match"></param>
    void ManageSeasonRewards(ref MatchSnapshot match)
    {
        bool eventIsAlive = LiveEventManager.Instance.ThereIsAnActiveLiveEvent();
        bool anyFromTop = match.liveEventFixedRewardsRegistry != null && match.liveEventFixedRewardsRegistry.HasRewards();

        //for example when the player unlocks an event stage he can not play it right away, so we programatically 
        //give him the reward when the match starts's off (so btn even starts text is unlocked)
        if (eventIsAlive && LiveEventManager.Instance.currentEvent.MeetPrivatePreRequiremenets(out string _desc))
        {
            var currentEvent = LiveEventManager.Instance.currentEvent;
            GFFResourcesCollection[] tokensReward = currentEvent.GetExtraResourcestoAllCombats();

            bool hasTokens = tokensReward != null && tokensReward.Length > 0;
            if (hasTokens)
            {
                // An existing season registry is kept and not replaced by the per-combat tokens.
                if (!anyFromTop)
                {
                    RewardsRegistry registry = GiftManager.Instance.CreateGiftRegistry(string.Empty, tokensReward);
                    match.liveEventFixedRewardsRegistry = new RewardsRegistry.SaveableRegistry(registry);
                }
            } 
            else if (!hasTokens)
            {
                if (anyFromTop)
                {
                    //"just in case" we are checking and updating combat modes with empty registries
                    match.liveEventFixedRewardsRegistry = null;
                }
            }
        }
        else if (!eventIsAlive)
        {
            if (anyFromTop)
            {
                match.liveEventFixedRewardsRegistry = null;
            }
        }
    }
    #endregion EVENT_PROCESSING
    #region POST_COMBAT_PROCESSING
    /// <summary>
    /// call at the end of a round
    /// </summary>
    /// <param name="_combatManager">_combatManager containing the match details, on multiplayer it could send message to the server for the enemy device to show feedback results</param>
    /// <param name="_matchSnapshot"> the snapshot of the match whose result want to be retrieved </param>
    /// <param name="_gameOver">true if the player loose, false if the player win</param>
    /// <param name="_surrender"> is this match surrendered </param>
    /// <param name="_callbackBeforeProcessMatch"> a calback for a call different from regular combat processing</param>
    /// <returns> a result of the match, the important thing it's the winner id, but also can be usefull to get fighter xp gained...</returns>

    public MatchResult.RoundResult EndRound(CombatManager _combatManager, MatchSnapshot _matchSnapshot, bool _gameOver, bool _surrender, Action<MatchResult> _callbackBeforeProcessMatch)
    {
        MatchResult.RoundResult roundResult = new MatchResult.RoundResult();

        int roundIndex = CombatManager.Instance.RoundIndex;
        roundResult.roundIndex = roundIndex;

        MatchSnapshot.MatchPlayerInfo matchWinner = null;
        MatchSnapshot.MatchPlayerInfo matchLoser = null;
        
        //who is the winner
        if (!_gameOver)
        {
            matchWinner = _matchSnapshot.playerInfo;
            matchLoser = _matchSnapshot.enemyInfo;
        }
        else
        {
            matchWinner = _matchSnapshot.enemyInfo;
            matchLoser = _matchSnapshot.playerInfo;
        }

        roundResult.winner = new MatchResult.UserInfo(matchWinner);
        roundResult.loser = new MatchResult.UserInfo(matchLoser);

        // Both sides must already hold a round at this index.
        RoundSnapshot winnerRoundSnapshot = matchWinner.rounds[roundIndex];
        RoundSnapshot loserRoundSnapshot = matchLoser.rounds[roundIndex];

        //calculate the power of both winner and loser fighters
        int winnerPower = 0;
        foreach (string fighterId in winnerRoundSnapshot.fightersIds)
        {
            AbstractFighter fighter = _combatManager.GetFighter(fighterId);
            // Human fighters count their initial power and AI fighters their rounded mission
            // power.
            int fighterPower = matchWinner.isHuman ? fighter.InitialPower : Mathf.RoundToInt(fighter.GetEnemyMissionPower());

            winnerPower += fighterPower;
        }

        int loserPower = 0;
        foreach (string fighterId in loserRoundSnapshot.fightersIds)
        {
            AbstractFighter fighter = _combatManager.GetFighter(fighterId);
            int fighterPower = matchLoser.isHuman ? fighter.InitialPower : Mathf.RoundToInt(fighter.GetEnemyMissionPower());

            loserPower += fighterPower;
        }

        int numberFightersWinner = winnerRoundSnapshot.fightersIds.Count;
        int numberFightersLoser = loserRoundSnapshot.fightersIds.Count;
               

        // The average truncates, so 1000 over 3 fighters gives 333; a side with no fighters
        // averages 0.
        int winnerFightersAveragePower = numberFightersWinner != 0? winnerPower / numberFightersWinner : 0;
        BaseMatch.PlayerCombatDataForFameAndXp winnerCombatDataForFameAndXp = new BaseMatch.PlayerCombatDataForFameAndXp(winnerPower, winnerFightersAveragePower, matchWinner.bestThreeFightersPowerSum, matchWinner.fame);

        //mount argument for the call with the average fighters power!
        int loserFightersAveragePower = numberFightersLoser != 0 ? loserPower / numberFightersLoser : 0;
        BaseMatch.PlayerCombatDataForFameAndXp loserCombatDataForFameAndXp = new BaseMatch.PlayerCombatDataForFameAndXp(loserPower, loserFightersAveragePower, matchLoser.bestThreeFightersPowerSum, matchLoser.fame);
        
        // Each side's fame is computed against the other side's data, with the final flag telling
        // whether it won.
        int winnerFame = _combatManager.BaseMatch.GetFame(_matchSnapshot.difficulty, winnerCombatDataForFameAndXp, loserCombatDataForFameAndXp, true);
        roundResult.winnerFame = winnerFame;

        int loserFame = _combatManager.BaseMatch.GetFame(_matchSnapshot.difficulty, loserCombatDataForFameAndXp, winnerCombatDataForFameAndXp, false);
        roundResult.loserFame = loserFame;
        
        // Only the losing side's results see the surrender flag.
        GenerateAndAddFighterResults(true, matchWinner, winnerRoundSnapshot.fightersIds, numberFightersWinner, winnerFame, winnerPower, _combatManager, false, ref roundResult);
        GenerateAndAddFighterResults(false, matchLoser, loserRoundSnapshot.fightersIds, numberFightersLoser, loserFame, loserPower, _combatManager, _surrender, ref roundResult);

        return roundResult;
    }

    private void GenerateAndAddFighterResults(bool _winner, MatchSnapshot.MatchPlayerInfo _playerInfo, List<string> _fighterIds, int _fightersCount,
                                            int _fameToShare, int _totalPower, CombatManager _combatManager, bool _surrender, ref MatchResult.RoundResult _roundResult)
    {
        int j = 0;
        foreach (string id in _fighterIds)
        {
            var fighter = _combatManager.GetFighter(id);
            int fighterPower = _playerInfo.isHuman ? fighter.InitialPower : Mathf.RoundToInt(fighter.GetEnemyMissionPower());
                
            // This is the health percentage as the combat left it, before the after-combat curve.
            float lifeProgress = fighter.MyLifeModule.GetPercentage();
            FighterData fighterData = _playerInfo.GetFighter(id);

            

            MatchResult.FighterResult fighterResults = GenerateFighterMatchResult(_totalPower, fighterPower, lifeProgress, fighterData, _combatManager.MatchSnapshot, _combatManager.BaseMatch, _winner, _surrender);
            // A fighter missing from the player info yields no result.
            if (fighterResults != null)
            {
                _roundResult.AddFighterResults(fighterResults, _winner);
            }

            j++;
        }
    }

    /// <summary>
    /// all the battle rounds are finished
    /// </summary>
    public MatchResult EndMatch(CombatManager _combatManager, List<MatchResult.RoundResult> _roundResults, MatchSnapshot _matchSnapshot, bool _gameOver, bool _surrender, Action<MatchResult> _callbackBeforeProcessMatch)
    {
        MatchResult matchResult = new MatchResult();

        MatchSnapshot.MatchPlayerInfo matchWinner = null;
        MatchSnapshot.MatchPlayerInfo matchLoser = null;
        
        if (!_gameOver)
        {
            matchWinner = _matchSnapshot.playerInfo;
            matchLoser = _matchSnapshot.enemyInfo;
            // Only wins are reported to the combat achievements.
            AchievementCombats.AddMatchSnapshootWhenWin(_matchSnapshot);
        }
        else
        {
            matchWinner = _matchSnapshot.enemyInfo;
            matchLoser = _matchSnapshot.playerInfo;
        }

             
        matchResult.winner = new MatchResult.UserInfo(matchWinner);
        matchResult.loser = new MatchResult.UserInfo(matchLoser);
        matchResult.surrender = _surrender;

        matchResult.matchSnapshot = _matchSnapshot;
        matchResult.roundResults = _roundResults;
                
        //Add all the fame of the rounds, if the winner won the round we add the winner fame, if the winner lost the round we add the loser fame of the round
        for (int i = 0; i < matchResult.roundResults.Count; i++)
        {
            // A winner who lost round 1 and won rounds 2 and 3 gets the round 1 loserFame plus the
            // winnerFame of rounds 2 and 3.
            var roundResult = matchResult.roundResults[i];
            if (roundResult.winner.id == matchResult.winner.id)
            {
                matchResult.totalWinnerFame += roundResult.winnerFame;
                matchResult.totalLoserFame += roundResult.loserFame;
            }
            else
            {
                matchResult.totalWinnerFame += roundResult.loserFame;
                matchResult.totalLoserFame += roundResult.winnerFame;
            }
        }


        //Do perks operations for end of combat if needed
        _combatManager.BaseMatch.combatModeSO.DoCustomOperationsBeforeProccesingMatch(ref matchResult);
            
        // The callback sees the result after perk operations and before fame, rewards and saving.
        _callbackBeforeProcessMatch?.Invoke(matchResult);

        ProcessMatch(matchResult, _surrender, _combatManager);

        return matchResult;
    }

   
    

    /// <summary>
    /// process the match with a result that has the complete information to know how awards the player with everithing that must be awarded
    /// </summary>
    /// <param name="_matchResult"> the result of the match at the end</param>
    /// <param name="_combatManager"> for example to know if we are on multiplayer and the award exists already!</param>
    private void ProcessMatch(MatchResult _matchResult, bool _surrender, CombatManager _combatManager = null)
    {
        MatchSnapshot matchSnapshot = _matchResult.matchSnapshot;
        BaseMatch baseMatch = matchSnapshot.LoadBaseMatch<BaseMatch>();
        bool playerWonTheMatch = _matchResult.IAmTheWinner();

        // The fame added is the total from the player's side: the winner total on a win and the
        // loser total on a loss.
        if (baseMatch.addFame)
        {
            UserInfo user = GameFSM.userSaveGame.GetUserInfo();
            if (_matchResult.IAmTheWinner())
            {
                user.AddFame(_matchResult.totalWinnerFame);
            }
            else
            {
                user.AddFame(_matchResult.totalLoserFame);
            }
        }

        //apply xp, health and training to the player's fighters
        Dictionary<string, MatchResult.FighterResult> fightersResults = _matchResult.GetMergeRoundsFighterResults(_matchResult.matchSnapshot.playerInfo.id);
        GameData gameData = GameFSM.gameData;
        foreach (KeyValuePair<string, MatchResult.FighterResult> fighterResultPair in fightersResults)
        {
            FighterData fighterData = gameData.GetFighter(fighterResultPair.Key);
            // Fighters that are not in the player's game data get no xp or health change.
            if (fighterData == null)
                continue;

            MatchResult.FighterResult fighterResult = fighterResultPair.Value;
            FighterManager.Instance.AddExp(fighterData, fighterResult.xp, false);
            FighterManager.Instance.ModifyHealth(fighterData, fighterResult.normalizedHealth);
            FighterManager.Instance.ResetTrainingLost(fighterData);
        }

        bool giveFixedRewards;
        if (playerWonTheMatch)
        {
            giveFixedRewards = true;
        }
        else
        {
            // A lost match grants fixed rewards only when the base match allows it.
            giveFixedRewards = baseMatch.giveFixedRewardsWhenLose;
        }

        if (giveFixedRewards)
        {
            // A match with no fixed rewards has none to load: its result holds an empty registry.
            RewardsRegistry allFixedRewards = matchSnapshot.LoadAllFixedRewards() ?? new RewardsRegistry();
            // All fixed rewards, season ones included, go on the result even for an already played
            // match. Claiming below happens only on a first play.
            _matchResult.SetFixedsRewards(new RewardsRegistry.SaveableRegistry(allFixedRewards));

            RewardsRegistry playerFixedRewardsRegistry = _matchResult.GetLoadedFixedRewards();
            bool match_is_already_played = baseMatch.IsAlreadyPlayed(_matchResult.matchSnapshot.difficulty);

            if (!match_is_already_played)
            {
                int combatLootMetaLevel = matchSnapshot.lootMetaLevel;

                bool validCombatRandomRoll = baseMatch.DoMultiChestsRoll();
                if (validCombatRandomRoll && playerWonTheMatch && _combatManager != null)
                {
                    _matchResult.multiChests = true;

                    int multiChestsCount = _combatManager.chestState.MultiChestsAnchors.GetAnchorsCount();
                    RandomReward[] perLevelRandomRewards = null;
                    //IF THE BASE MATCH HAS RANDOMREWARDS FOR THIS DIFFICULTY WE CAN CHEST THEM, ELSE NOT
                    if (baseMatch.HasRandomRewards(matchSnapshot.difficulty))
                    {
                        perLevelRandomRewards = baseMatch.GetRandomRewards(matchSnapshot.difficulty);
                    }


                    RandomReward customReward = baseMatch.customStartTable != null && baseMatch.customStartTable.Length > 0
                        ? baseMatch.customStartTable[0]
                        : new RandomReward();
                    multiChestController.InitializeRandomRewards(combatLootMetaLevel, customReward, playerFixedRewardsRegistry, perLevelRandomRewards, multiChestsCount);

                    // Random rewards reach the result only when the chest controller raises
                    // OnChestsClaimed.
                    multiChestController.OnChestsClaimed += (RewardsRegistry.SaveableRegistry _rewardsRegistry) => _matchResult.randomRewardsRegistry = _rewardsRegistry;
                }
                else if (!validCombatRandomRoll && playerWonTheMatch && baseMatch.HasFixedRewards(matchSnapshot.difficulty))
                {
                    if (playerFixedRewardsRegistry != null)
                    {
                        playerFixedRewardsRegistry.TryToClaimAllRewards("Single Chest");
                    }

                    string[] registryRandomErrorMessages = playerFixedRewardsRegistry.CheckApplyRewardErrors();

                    //If we had some reward that could not be applied, we need to store it for late use
                    if (registryRandomErrorMessages != null && registryRandomErrorMessages.Length > 0)
                    {
                        // A registry that is already pending is not stored a second time.
                        if (!GameFSM.gameData.IsRewardRegistryAlreadyStored(playerFixedRewardsRegistry))
                            GameFSM.gameData.StorePendingReward(playerFixedRewardsRegistry);
                    }

                    RewardsRegistry randomRewardsRegistry = new RewardsRegistry();
                    // Random rewards come from the match's table at the combat loot level.
                    randomRewardsRegistry.RegisterRandomRewardsHelper(baseMatch.GetRandomRewards(matchSnapshot.difficulty), combatLootMetaLevel);
                    _matchResult.randomRewardsRegistry = new RewardsRegistry.SaveableRegistry(randomRewardsRegistry);
                }
                else if (!playerWonTheMatch)
                {
                    if (playerFixedRewardsRegistry != null)
                    {
                        playerFixedRewardsRegistry.TryToClaimAllRewards("Fixed Rewards Only");
                    }

                    string[] registryFixedErrorMessages = playerFixedRewardsRegistry.CheckApplyRewardErrors();
                    if (registryFixedErrorMessages != null && registryFixedErrorMessages.Length > 0)
                    {
                        if (!GameFSM.gameData.IsRewardRegistryAlreadyStored(playerFixedRewardsRegistry))
                            GameFSM.gameData.StorePendingReward(playerFixedRewardsRegistry);
                    }
                }
            }
        }

        if (matchSnapshot.IsPartOfLiveEvent())
        {
            // Event progress is recorded only when the event is already in the game data.
            if (GameFSM.gameData.IsEventAlreadyAdded(matchSnapshot.liveEventId))
            {
                #region LIVE EVENT HANDLING

                string eventId = matchSnapshot.liveEventId;

                SerializableLiveEvent currentEvent = LiveEventManager.Instance.currentEvent;
                SerializableChainedMatch.Stage stageInfo = currentEvent.GetStage(matchSnapshot.stageIndex);
                LiveEventData eventData = GameFSM.gameData.GetLiveEventData(eventId);

                if (playerWonTheMatch)
                {
                    //special chest thing for checkpoints
                    if (stageInfo.isCheckpoint)
                    {
                        // A won checkpoint stage becomes the saved progress point.
                        eventData.stageIndex = matchSnapshot.stageIndex;
                    }

                    if (stageInfo.hasSpecialReward)
                    {
                        //Tell game data to mark this event as to be claimed
                        GameFSM.gameData.MarkSpecialRewardToBeClaimed(matchSnapshot.liveEventId);
                    }

                    // The stage count uses the HQ level the player had when joining, so later HQ
                    // growth does not move the last stage.
                    int lastStageIndex = currentEvent.GetChainedMatch().GetStagesCount(true, eventData.playerHqLevelWhenJoined) - 1;
                    if (matchSnapshot.stageIndex >= lastStageIndex)
                    {
                        eventData.stageIndex = matchSnapshot.stageIndex;
                    }

                    bool isCompleted = LiveEventManager.Instance.IsLiveEventComplete();
                    if (isCompleted)
                    {
                        GameFSM.gameData.CompleteEvent(currentEvent.GetEventDataID());
                    }
                }
                else
                {
                    // A life is lost on defeat only when the event limits attempts.
                    if (currentEvent.GetLiveAttemps() > 0)
                    {
                        eventData.livesLeft--;
                    }
                }
                #endregion LIVE EVENT HANDLING
            }
        }

        baseMatch.DoSavegameOperationsWhenMatchEnds(_matchResult);

        MultiplayerEventsController.Instance.UpdateAllLeaderboardsScores(MultiplayerEvent.LeaderboardUptdateTrigger.ANY_MATCH);


        LastMatchResult = _matchResult;
        // The save comes last, so fame, fighter changes, claimed rewards and event progress are
        // written together.
        SaveGameManager.Instance.SaveGame();
    }

    /// <summary>
    /// method that recalculates the result of an individual fighther at the end of a combat
    /// works for single player, but not for multiplayer/online since we should use the processed results from teh server
    /// </summary>
    /// <param name="_totalPower"></param>
    /// <param name="_power"></param>
    /// <param name="_combatHealth"></param>
    /// <param name="_fighterData"></param>
    /// <param name="_match"></param>
    /// <param name="_baseMatch"></param>
    /// <param name="_hasWin"></param>
    /// <param name="_surrender"></param>
    /// <returns></returns>
    private MatchResult.FighterResult GenerateFighterMatchResult(int _totalPower, int _power, float _combatHealth, FighterData _fighterData, MatchSnapshot _match, BaseMatch _baseMatch, bool _hasWin, bool _surrender)
    {
        if (_fighterData == null)
            return null;

        MatchResult.FighterResult fighterResult = new MatchResult.FighterResult(_fighterData.id);
        
        //move life progres to the result
        fighterResult.isDead = _combatHealth <= 0;
        fighterResult.originalNormalizedHealth = _combatHealth;
        fighterResult.startingNormalizedHealth = _fighterData.normalizedHealth;

        bool isClanWar = _baseMatch.GetType() == typeof(ClanWarMultiplayerEvent);
        fighterResult.unboostedHealthNormalized = CalculateFighterHealthNoBoost(_combatHealth, _fighterData.normalizedHealth);
        fighterResult.normalizedHealth = CalculateFighterHealth(_combatHealth, _fighterData.normalizedHealth, _hasWin, isClanWar);
        fighterResult.healthProgressDiff = fighterResult.normalizedHealth - _fighterData.normalizedHealth;

        // _totalPower is the power of the fighter's whole side, as summed in EndRound.
        int winResult = CalculateFighterXp(_match, _baseMatch, _hasWin, _totalPower, _surrender);
        //cap # 1: metalevel difference, so a mlevel 20 is not able to acumulate experience on a newbie in mlevel 1 position.
        float experienceProgress = _fighterData.GetExpProgress(true, false);
        MatchResult.FighterResult.XpGainReason xpGainReason = MatchResult.FighterResult.XpGainReason.Normal;
        // The clamp runs only when the fighter has some experience progress; at 0 the reason stays
        // Normal and the xp is kept.
        if (experienceProgress > 0f)
        {
            int currentExp = _fighterData.GetExp();
            int currentMetalevel = Mathf.RoundToInt(currentExp / experienceProgress);
            int metaLevelDifference = currentExp - currentMetalevel;
            if (winResult > 0)
            {
                // With exp 3300 and progress 1.5, the value computed above is 2200 and the
                // difference is 1100. That exceeds the 1000 margin, so the xp is zeroed. A
                // difference of exactly 1000 still gains xp.
                if (metaLevelDifference > GAIN_XP_LEVEL_MARGIN)
                {
                    winResult = 0;
                    xpGainReason = MatchResult.FighterResult.XpGainReason.LevelClamped;
                }
            }
            else
            {
                // No xp for this result, so the power difference is recorded as the reason.
                xpGainReason = MatchResult.FighterResult.XpGainReason.PowerDifferenceClamped;
            }
        }
        
        fighterResult.xp = winResult;
        fighterResult.xpGainReason = xpGainReason;

        int updatedXpProgress = _fighterData.GetExp() + fighterResult.xp;
        // Heroes use their own experience table.
        if (_fighterData.type != FighterTypes.HERO)
        {
            fighterResult.level = FighterManager.ExpModule.GetLevel(updatedXpProgress, false);
        }
        else
        {
            fighterResult.level = FighterManager.ExpModuleHero.GetLevel(updatedXpProgress, false);
        }

        int totalLevel = _fighterData.GetMetaLevel(false);

        //Max Level -> 100% progress
        if (fighterResult.level > totalLevel)
        {
            //the fighter is overlevel, above the adquisited level, we do not want the exp fill
            fighterResult.currentLevelProgress = 1f;
        }
        //If is not the Max Level -> calculate exp progress if experience is > 0
        else if(!(updatedXpProgress == 0f))
        {
            if (_fighterData.type != FighterTypes.HERO)
            {
                fighterResult.currentLevelProgress = FighterManager.ExpModule.GetLevelProgress(updatedXpProgress);
            }
            else
            {
                fighterResult.currentLevelProgress = FighterManager.ExpModuleHero.GetLevelProgress(updatedXpProgress);
            }
                
        }
        //If is not the Max Level and experience is 0
        else
        {
            fighterResult.currentLevelProgress = 0f;
        }
        
        fighterResult.power = _power;

        // Training-loss feedback is never raised on a surrender.
        if (_fighterData.HasTrainingLost() && !_surrender)
        {
            fighterResult.trainingLossRefreshedFeedback = true;
        }

        return fighterResult;
    }


#endregion MODE_METHODS

    private float CalculateFighterHealth(float _currentHealth, float _oldHealthprogress, bool _hasWin, bool _isClanWar = false)
    {
        // Health never rises above the pre-combat value. A combat value of 0.9 against an old 0.8
        // skips the curve and is clamped to 0.8.
        float life = _currentHealth;


        // The after-combat curve and the healing booster apply only when the fighter lost health.
        // For example, an old value of 0.8 and a combat value of 0.3 with a curve result of 0.4
        // and a booster of 0.2 give 0.6.
        if (_currentHealth < _oldHealthprogress)
        {
            life = lifeAfterCombatCurve.Evaluate(_currentHealth);

            if (BoosterManager.Instance != null)
            {
                if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING))
                {
                    ConsumableBoosterPrefab boost = BoosterManager.Instance.GetActiveBooster(BoosterType.HEALING);
                    float bonus = boost.GetConsumableItemDefinition().value;

                    life += bonus;
                }

            }

        }

        //before clamping, we want to add the boost given by perks 
       
        if (_isClanWar)
        {
            PerksManager.instance.PerkAction(PerkType.HealthBonusAfterCombat,
                (Perk Perk, Perk.Data perkData) =>
                {
                    life += perkData.bonusValue;
                },
                ()=> { }
            );
        }

        //but after we adquired the extra chip, we need to clamp it back to it's origin value.
        life = Mathf.Clamp(life, 0f, _oldHealthprogress);


        return life;
    }


    private float CalculateFighterHealthNoBoost(float _currentHealth, float _oldHealthprogress)
    {
        float life;

        // This is the same health without booster or perk bonuses; both values are stored on the
        // fighter result.
        if (_currentHealth < _oldHealthprogress)
        {
            life = lifeAfterCombatCurve.Evaluate(_currentHealth);
            life = Mathf.Clamp(life, 0f, _oldHealthprogress);
        } 
        else
        {
            life = _currentHealth;
        }
        

        return life;
    }


    //adds all the xp per fighter per match (xp modifiers + all users xp boosters)
    private int CalculateFighterXp(MatchSnapshot _match, BaseMatch _baseMatch, bool _hasWin, float _totalPlayerPower, bool _surrender)
    {
        int xp = 0;

        // A surrendered loss earns no xp at all. A loss without surrender still earns xp scaled by
        // loseExpMultiplier.
        if(!_hasWin && _surrender)
        {
            return xp;
        }
        float difficultyMult = GetXpMultiplierBasedOnDifficulty(_match.totalPower, _totalPlayerPower, _baseMatch);
        float mult = (_hasWin == false) ? difficultyMult * loseExpMultiplier : difficultyMult;
        // The xp is rounded to a multiple of 5. A multiplier of 0.87 gives 100 × 0.87 / 5 = 17.4,
        // which becomes 17 and then 85.
        xp = Mathf.RoundToInt(BASE_XP_PER_COMBAT * mult / 5.0f) * 5;

        if (BoosterManager.Instance != null)
        {
            if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP))
            {
                ConsumableBoosterPrefab boost = BoosterManager.Instance.GetActiveBooster(BoosterType.XP);
                // The booster applies after the rounding, so the result need not be a multiple of
                // 5. For example, 85 at 1.2 gives 102.
                xp = Mathf.RoundToInt(xp * boost.GetConsumableItemDefinition().value);
            }

        }

        return xp;
    }

    //gets the xp multiplier from the power difference between the player and the combat
    public float GetXpMultiplierBasedOnDifficulty(float _combatPower, float _playerPower, BaseMatch _baseMatch)
    {
        float playerAdvantageValue = 0.0f;
        float powerDifferenceValue = 1.0f;
        playerAdvantageValue = _baseMatch.GetPowerDifferenceFactor((int)_playerPower, (int)_combatPower);
        // The factor is clamped so the curve is only sampled in [-2, 2].
        playerAdvantageValue = Mathf.Clamp(playerAdvantageValue, -2f, 2f);
        powerDifferenceValue = xpModiferByCombatDifficulty.Evaluate(playerAdvantageValue);

        return powerDifferenceValue;
    }

    #region INFO_GENERATOR_METHODS

    /// <summary>
    /// the hard coins obtained for online matchs, based on the attacker remaining life when the player did not win
    /// </summary>
    /// <returns>The hards coinds for online matchs.</returns>
    /// <param name="_summary">Summary.</param>
    public int GetHardsCoindsForOnlineMatchs(MatchResultSummary _summary)
    {
        bool playerWonTheMatch = _summary.IAmTheWinner();
        int hardCoinsReward;

        float oponentRemainingLifePercentage = 0f;
        // A winner gets the curve at 0; a loser gets it at the attacker's remaining life.
        if (!playerWonTheMatch)
        {
            oponentRemainingLifePercentage = _summary.attacker.remainingLifePercentage;
        }

        float normalizedLifeValue = oponentRemainingLifePercentage;

        hardCoinsReward = Mathf.RoundToInt(onlineHardCoinsRewardBasedOnEnemyLife.Evaluate(normalizedLifeValue));



        return hardCoinsReward;

    }

    /// <summary>
    /// Generates the player info.
    /// </summary>
    /// <returns>The player info.</returns>
    private MatchSnapshot.MatchPlayerInfo GetPlayerInfo()
    {
        UserInfo user = GameFSM.userSaveGame.user;
        MatchSnapshot.MatchPlayerInfo info = GetUserInfo(user, GameFSM.gameData);

        return info;
    }

    private MatchSnapshot.MatchPlayerInfo GetUserInfo(UserInfo _user, GameData _userGameData)
    {
        MatchSnapshot.MatchPlayerInfo info = new MatchSnapshot.MatchPlayerInfo();

        info.id = _user.GetUserId();
        info.name = _user.GetUserName();
        info.isHuman = true;
        info.fame = _user.GetFame();

        info.bestThreeFightersPowerSum = _user.GetPlayerPower();
        info.division = _user.GetDivision();
        info.cityLevel = _user.GetLevel(false);

        info.fightersCount = _userGameData.fighters.Count;

        for (int i = 0; i < _userGameData.fighters.Count; i++)
        {
            // Only fighters with no current task count as able to fight.
            bool canFight = _userGameData.GetFighterCurrentTask(_userGameData.fighters[i]) == TaskTypes.NONE;

            if (canFight)
                info.fightersCountThatCanCombat++;

        }

        var globalStatsBonus = _userGameData.GetGlobalAccumulatedStatsBonus(this.exampleFighterStats.fighterStats);

        if (globalStatsBonus != null && globalStatsBonus.Count > 0)
        {
            info.fighterStatBonus = globalStatsBonus;
            if (_userGameData.HasSomeDonationActive())
            {
                // Only the first active donation is recorded, and only when a global stat bonus
                // exists.
                info.clanDonationBonusId = _userGameData.clanDonationsBonuses[0].bonusId;
                info.clanDonationResource = _userGameData.clanDonationsBonuses[0].associatedResource;
            }
        }

        info.clanXP = _userGameData.clanXP;
        info.clanName = _userGameData.clanName;
        info.clanBanner = _userGameData.bannerBase64;

        return info;
    }

    private MatchSnapshot.MatchPlayerInfo GetEnemyInfoForAI()
    {
        MatchSnapshot.MatchPlayerInfo info = new MatchSnapshot.MatchPlayerInfo();
        // The fixed id "AI" marks the computer side in every AI match.
        info.id = "AI";
        info.isHuman = false;
        info.name = "AI Enemy";
        return info;
    }

    private MatchSnapshot.MatchPlayerInfo GenerateDummyPlayer(MatchSnapshot.MatchPlayerInfo _realPlayerReference, MatchDifficulties _difficulty)
    {
        MatchSnapshot.MatchPlayerInfo info = new MatchSnapshot.MatchPlayerInfo();
        info.id = Guid.NewGuid().ToString();

        SCG.General.MarkovNameGenerator nameGenerator = new SCG.General.MarkovNameGenerator(NAMES, 0, 7);
        SCG.General.MarkovNameGenerator surnameGenerator = new SCG.General.MarkovNameGenerator(SURNAMES, 0, 7);

        string fullName = String.Format("{0} {1}", nameGenerator.NextName, surnameGenerator.NextName);
        info.name = fullName;

        info.isHuman = false;

        int division = _realPlayerReference.division;
        // The division index is offset by the difficulty's enum value and floored at 0, while
        // info.division keeps the player's own division.
        LeagueEvent.DivisionInfo divisionInfo = leagueEvent.GetDivisionInfoAtIndex(Mathf.Max(0, division + (int)_difficulty));
        int minDummyFame = Mathf.Clamp(divisionInfo.fameToFallDivision, 0, int.MaxValue);

        int maxDummyFame = divisionInfo.fameToAscendDivision;

        // The integer max is exclusive, so the fame stays below fameToAscendDivision, and the min
        // is floored at 0.
        int randomGeneratedFame = UnityEngine.Random.Range(minDummyFame, maxDummyFame);

        info.fame = randomGeneratedFame;

        // The dummy copies the player's best-three power, so power-based fame compares like with
        // like.
        info.bestThreeFightersPowerSum = _realPlayerReference.bestThreeFightersPowerSum;
        info.division = division;

        info.fightersCount = 3;
        info.fightersCountThatCanCombat = 3;

        // The city level varies by -5 to 5 around the player's and is floored at 0.
        int randomizedNewLevel = _realPlayerReference.cityLevel + UnityEngine.Random.Range(-5, 6);
        randomizedNewLevel = Mathf.Clamp(randomizedNewLevel, 0, int.MaxValue);

        info.cityLevel = randomizedNewLevel;

        info.fighterStatBonus = new Dictionary<StatType, float>();

        if (_realPlayerReference.fighterStatBonus != null)
        {

            foreach (var kvp in _realPlayerReference.fighterStatBonus)
            {

                // Each stat bonus is scaled by a factor between 0.8 and 1.2.
                float increment = kvp.Value * UnityEngine.Random.Range(0.8f, 1.2f);

                info.fighterStatBonus.Add(kvp.Key, increment);
            }

        }
        return info;
    }

    #endregion INFO_GENERATOR_METHODS







    static MatchsFactory()
    {
        //Dont change this for online dummy matches we mannually generate the power, the xp from the created match is overdone later based on player features, the cost is not tobe calculated, and the rewards are up to the player win or not
        MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL = 2;
        MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_NORMAL = -2;
        MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD = 4;
        MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_HARD = 3;
        MAX_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC = 7;
        MIN_METALEVEL_VARIATION_FOR_MP_DUMMY_EPIC = 5;

        // At and above this city level, teams of one or two fighters are scaled up to a full
        // team's power.
        CITY_LEVEL_TO_NORMAL_ENEMY_NUMBER = 9;

        BASE_COMBAT_FAME = 15; // This number is very very important, it's the base number of how much fame You gain when finishing a battle.
        BASE_XP_PER_COMBAT = 100;
        // XP is zeroed once the difference computed in GenerateFighterMatchResult exceeds this
        // margin.
        GAIN_XP_LEVEL_MARGIN = 1000;

        NAMES = new string[]
        {
            "Sofía","Camila","Valentina","Isabella","Valeria","Daniela","Mariana","Sara","Victoria","Gabriela",
            "Ximena","Andrea","Natalia","Mía","Martina","Lucía","Samantha","María","María Fernanda","Nicole",
            "Alejandra","Paula","Emily","María José","Fernanda","Luciana","Ana Sofía","Melanie","Regina","Catalina",
            "Ashley","Renata","Agustina","Abril","Emma","Emilia","Jazmín","Juanita","Briana","Vanessa",
            "Antonia","Laura","Antonella","Luna","Carla","Allison","Monserrat","Paulin","Isabel","Juliana",
            "Valerie","Florencia","Adriana","Naomí","Amanda","Ariana","Morena","Natalie","Constanza","Lola",
            "Zoe","Carolina","Micaela","Julia","Claudia","Paola","Alexa","Elena","Isidora","Rebeca",
            "Josefina","Abigail","Julieta","Melissa","Michelle","Alba","María Camila","Angela","Delfina","Aitana",
            "Stephanie","Fátima","Manuela","Alexandra","Paloma","Candela","Clara","Laura Sofía","Diana","Ana María",
            "Guadalupe","Bárbara","Bianca","Miranda","Sabrina","Pilar","Ana María","Marta","Ana","Santiago",
            "Sebastián","Diego","Nicolás","Samuel","Alejandro","Daniel","Mateo","Ángel","Matías","Gabriel",
            "Tomás","David","Emiliano","Andrés","Joaquín","Carlos","Alexander","Adrián","Lucas","Benjamín",
            "Leonardo","Rodrigo","Felipe","Francisco","Pablo","Martín","Fernando","Isaac","Manuel","Juan Pablo",
            "Emmanuel","Emilio","Vicente","Eduardo","Juan","Javier","Jorge","Aarón","José","Erick",
            "Luis","Cristian","Ignacio","Christopher","Jesús","Kevin","Juan José","Agustín","Juan David","Simón",
            "Joshua","Maximiliano","Miguel Ángel","Juan Sebastián","Bruno","Iván","Gael","Miguel","Thiago","Jerónimo",
            "Hugo","Ricardo","Antonio","Ian","Anthony","Pedro","Rafael","Jonathan","Esteban","Juan Manuel",
            "Julián","Mauricio","Oscar","Santino","Axel","Sergio","Guillermo","Matthew","Valentín","Bautista",
            "Álvaro","Dylan","Marcos","Kimberly","Luciano","Mario","César","Cristóbal","Luca","Iker",
            "Juan Andrés","Gonzalo","Roberto","Valentino","Facundo","Patricio","Diego Alejandro","Josué","Franco"
        };
        SURNAMES = new string[]
        {
            "Garcia","Gonzalez","Rodriguez","Fernandez","Lopez","Martinez","Sanchez","Perez","Gomez",
            "Martin","Jimenez","Ruiz","Hernandez","Diaz","Moreno","Alvarez","Muñoz","Romero","Alonso",
            "Gutierrez","Navarro","Torres","Dominguez","Vazquez","Ramos","Gil","Ramirez","Serrano",
            "Blanco","Suarez","Molina","Morales","Ortega","Delgado","Castro","Ortiz","Rubio","Marin",
            "Sanz","Nuñez","Iglesias","Medina","Garrido","Santos","Castillo","Cortes","Lozano","Guerrero",
            "Cano","Prieto","Mendez","Calvo","Cruz","Gallego","Vidal","Leon","Herrera","Marquez",
            "Peña","Cabrera","Flores","Campos","Vega","Diez","Fuentes","Carrasco","Caballero","Nieto",
            "Reyes","Aguilar","Pascual","Herrero","Santana","Lorenzo","Hidalgo","Montero","Ibañez",
            "Gimenez","Ferrer","Duran","Vicente","Benitez","Mora","Santiago","Arias","Vargas","Carmona",
            "Crespo","Roman","Pastor","Soto","Saez","Velasco","Soler","Moya","Esteban","Parra",
            "Bravo","Gallardo","Rojas"
        };
    }
    
    /// <summary>
    /// A generated fighter with its position, rotation and scale in the scenario
    /// </summary>
    public partial class RandomGeneratedFighterInfo
    {
        public Vector3 position;
        public Quaternion rotation;
        public float scale;

        public FighterData FighterData { get; private set; }

        public RandomGeneratedFighterInfo(FighterData _fighterData)
        {
            FighterData = _fighterData;
        }
    }

    /// <summary>
    /// Optional data used to generate custom snapshots
    /// </summary>
    [System.Serializable]
    public partial class GenerationDataForSnapshots
    {
        public int hqLevel;
        public int minPower;
        public int maxPower;
        public int minLootMetaLevel;
        public int maxLootMetaLevel;
        public int fixedSeed;

        public GenerationDataForSnapshots()
        {
        }
    }
}
