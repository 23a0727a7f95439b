using GameSparks.RT;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base class that represents a "Combat".
/// </summary>
public abstract class BaseMatch : ScriptableObject
{
    #region Fields
    #region Constants
    private static readonly string MATCH_MODE_LOGOS_PATH = "Match Mode Icons";

    private static readonly string DEFAULT_LOGO = "DefaultMatchModeLogo";
    private static readonly string ROUNDS_LOGO = "RoundMatchLogo";
    private static readonly string ROUNDS_SURVIVAL_LOGO = "RoundsSurvivalMatchLogo";
    private static readonly string ROUNDS_HORDE_LOGO = "RoundsHordeMatchLogo";
    #endregion

    public MatchTypes type;
    public MatchMode mode;

    /// <summary>
    /// Represents the costs for entering a combat.
    /// </summary>
    /// <remarks>
    /// The index 0 represents the cost of the combat in difficulty 0, index 1 represents the cost of the combat in difficulty 1 and so on.
    /// </remarks>
    public CostsArray[] costsArray;

    /// <summary>
    /// Represents the list of rewards in the reward pack.
    /// </summary>
    /// <remarks>
    /// The index 0 represents the reward of the victory in difficulty 0, index 1 represents the reward of the victory in difficulty 1 and so on.
    /// </remarks>
    /// <example>
    /// <code>
    /// randomRewards[(int)_difficulty].array;
    /// </code>
    /// </example>
    public List<RandomReward.RandomRewardArray> randomRewards;
    public RandomReward[] customStartTable;

    /// <remarks>
    /// The index 0 represents the reward of the victory in difficulty 0, index 1 represents the reward of the victory in difficulty 1 and so on.
    /// </remarks>
    public List<RewardCollection.FixedRewardArray> fixedRewards;

    public FighterClassRestrictionsSV[] fighterClassRestrictions;

    /// <summary>
    /// This is the scene where the combat will be loaded.
    /// </summary>
    public string scene;

    /// <summary>
    /// Variable that represents if the player can surrender of the combat.
    /// </summary>
    public bool canSurrender;

    /// <summary>
    /// Represents the probability of get multiple chests.
    /// </summary>
    [Range(0f, 1f)]
    public float multiChestsRewardProbability;

    /// <summary>
    /// Represents the skill agility for the player when he use IA.
    /// </summary>
    [Range(0f, 1f)]
    public float skillsAIDifficultyForPlayer;

    /// <summary>
    /// Represents the skill agility for the enemy when he use IA.
    /// </summary>
    [Range(0f, 1f)]
    public float skillsAIDifficultyForEnemy;

    /// <summary>
    /// If it is <c>true</c> then if the player lose the combat then will get back the resources used to access that combat.
    /// </summary>
    public bool returnMoney;

    /// <summary>
    /// If it is <c>true</c> it will record a replay of the combat.
    /// </summary>
    public bool recordReplay;

    /// <summary>
    /// If it is <c>true</c> will let change the speed of the <see cref="FightManager"/> referencing the Player or the Enemy.
    /// </summary>
    public bool canChangeCombatSpeed;

    public bool useDifficultyBalance;

    /// <summary>
    /// Range from -1 to 1 as limited in the inspector.
    /// </summary>
    [Range(-1f, 1f)]
    public float difficultyBalance;

    public bool giveFixedRewardsWhenLose;

    public bool useCombatFighterScales;

    public bool addFame;

    public CombatModeSO combatModeSO;

    #endregion

    public abstract string GetName();

    public abstract string GetResourcesFolder();

    public abstract void DoSaveGameOperationsBeforeExit(MatchResult _result);

    public abstract bool IsAlreadyPlayed(MatchDifficulties _difficulty);

    public abstract int GetTotalPower(MatchDifficulties _difficulty);

    public abstract int GetLootMetalevel(MatchSnapshot _snapshot);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Sprite LoadMatchModeLogo(MatchMode _mode)
    {
        string logoName;
        // Unlisted modes fall back to the default logo, so a new MatchMode value still gets a
        // sprite path.
        switch (_mode)
        {
            case MatchMode.ROUNDS_SURVIVAL:
                logoName = ROUNDS_SURVIVAL_LOGO;
                break;
            case MatchMode.ROUNDS_HORDE:
                logoName = ROUNDS_HORDE_LOGO;
                break;
            case MatchMode.DEFAULT:
                logoName = DEFAULT_LOGO;
                break;
            case MatchMode.ROUNDS:
                logoName = ROUNDS_LOGO;
                break;
            default:
                logoName = DEFAULT_LOGO;
                break;
        }

        // Resources paths use forward slashes under a Resources folder. For ROUNDS this gives
        // "Match Mode Icons/RoundMatchLogo".
        string path = string.Format("{0}/{1}", MATCH_MODE_LOGOS_PATH, logoName);

        // Resources.Load returns null when no sprite exists at the path, and that null is passed
        // on to the caller.
        Sprite sprite = Resources.Load<Sprite>(path);

        return sprite;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetLocalizedMatchMode(MatchMode _mode)
    {
        // The key is built from the enum name, for example MATCH_MODE_ROUNDS. Renaming an enum
        // member therefore changes which localization entry is used.
        string key = string.Format("MATCH_MODE_{0}", _mode);

        string label = RebornLocalization.Get(key);

        return label;
    }

    /// <summary>
    /// Method that implements the save operations of the own <see cref="BaseMatch"/> once the match ends.
    /// </summary>
    /// <param name="_result">The result of the combat.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void DoSavegameOperationsWhenMatchEnds(MatchResult _result)
    {
        // The last combat result is written to its own save file only in developer-menu or debug
        // builds, so release players never get this extra file.
        if (DeveloperMenu.DeveloperMenuEnabled || Debug.isDebugBuild)
        {
            SaveGameManager.Instance.SaveFile(_result, null, true, "DevelopmentLastCombatResult");
        }
    }

    /// <summary>
    /// Has random rewards method.
    /// </summary>
    /// <param name="_difficulty">The difficulty.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasRandomRewards(MatchDifficulties _difficulty)
    {
        bool result = false;

        int difficulty = (int)_difficulty;
        // The count check lets a difficulty with no entry count as having no rewards instead of
        // throwing. A null entry or an empty array also counts as none, so callers only need this
        // check before indexing.
        if (difficulty < randomRewards.Count && randomRewards[difficulty] != null && randomRewards[difficulty].array.Length > 0)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Has fixed rewards method.
    /// </summary>
    /// <param name="_difficulty">The difficulty.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool HasFixedRewards(MatchDifficulties _difficulty)
    {
        bool result = false;

        int iDifficulty = (int)_difficulty;

        // Same guard as for random rewards: a missing, null or empty entry for this difficulty
        // means no fixed rewards.
        if (iDifficulty < fixedRewards.Count && fixedRewards[iDifficulty] != null && fixedRewards[iDifficulty].array.Length > 0)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Get random rewards method.
    /// </summary>
    /// <param name="_difficulty">The difficulty.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public RandomReward[] GetRandomRewards(MatchDifficulties _difficulty)
    {
        // Stays null when the difficulty has no random rewards, so callers get null and never an
        // empty array.
        RandomReward[] result = null;

        if (HasRandomRewards(_difficulty))
        {
            int difficulty = (int)_difficulty;
            result = randomRewards[difficulty].array;
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual RewardCollection[] GetFixedRewardsSkippingHardCoinsIfNeeded(MatchSnapshot _snapshot)
    {
        List<RewardCollection> rewards;
        int index;
        // Returns null, not an empty array, when this difficulty has no fixed rewards.
        if (HasFixedRewards(_snapshot.difficulty))
        {
            // Checked once before the loop because it is the same for every reward.
            bool isAlreadyPlayed = IsAlreadyPlayed(_snapshot.difficulty);

            index = (int)_snapshot.difficulty;
            RewardCollection.FixedRewardArray rewardArray = fixedRewards[index];
            RewardCollection[] array = rewardArray.array;
            rewards = new List<RewardCollection>();

            for (int i = 0; i < array.Length; i++)
            {
                RewardCollection reward = array[i];
                ResourceReward gameSparkProperty = reward.rewardType as ResourceReward;

                // Hard-coin resource rewards are dropped only when this difficulty was already
                // played, so they are given on the first clear alone. All other rewards are always
                // kept.
                if (
                   gameSparkProperty != null
                   && gameSparkProperty.resourceType == ResourceTypes.HARD_COIN 
                   && isAlreadyPlayed != false
                   )
                {
                    continue;
                }

                rewards.Add(reward);
            }
        }
        else
        {
            return null;
        }

        return rewards.ToArray();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual List<FighterClassRestrictionsSV> InitializeRestrictions()
    {
        var restrictionList = new List<FighterClassRestrictionsSV>();

        // Create the restrictions
        foreach (var t in System.Enum.GetValues(typeof(FighterTypes)))
        {
            FighterClassRestrictionsSV restriction = GetFighterClassRestriction((FighterTypes)t);

            if(restriction != null)
            {
                restriction.Initialize();
                restrictionList.Add(restriction);
            }
        }

        return restrictionList;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public FighterClassRestrictionsSV GetFighterClassRestriction(FighterTypes _fighter, bool _returnDefaultIfNotFound = true)
    {
        FighterClassRestrictionsSV restriction = null;

        // This becomes true as soon as the array has any entry, even if no entry matches the
        // fighter type. It therefore means "restrictions are configured", not "a match was found".
        bool restrictionFound = false;
        // Looks if there is a restriction.
        if(fighterClassRestrictions != null)
        {
            FighterClassRestrictionsSV[] fightersRestrictions = fighterClassRestrictions;

            for (int i = 0; i < fightersRestrictions.Length; i++)
            {
                FighterClassRestrictionsSV restrictionAux = fightersRestrictions[i];
                restrictionFound = true;

                if (restrictionAux.fighterType == _fighter)
                {
                    restriction = restrictionAux;
                    break;
                }
            }
        }

        if (restriction == null)
        {
            // HERO never falls through to the default below. If restrictions are configured but
            // none names HERO, HERO gets Ignore. If the array is null or empty, HERO gets DEFAULT.
            if (_fighter == FighterTypes.HERO)
            {
                if (restrictionFound)
                {
                    restriction = FighterClassRestrictionsSV.CreateRestriction(_fighter, FightConstraintsTypes.Ignore);
                }
                else
                {
                    restriction = FighterClassRestrictionsSV.CreateRestriction(_fighter, FightConstraintsTypes.DEFAULT);
                }
            }
        }

        // Looks if there is a restriction for all.
        if (restriction == null && _returnDefaultIfNotFound)
        {
            restriction = FighterClassRestrictionsSV.CreateRestriction(_fighter, FightConstraintsTypes.ALL_DEFAULT);
        }

        return restriction;
    }

    /// <summary>
    /// Gets the costs.
    /// </summary>
    /// <param name="_difficulty">The difficulty.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual GFFResourcesCollection[] GetCosts(MatchDifficulties _difficulty)
    {
        float multiplier = 0;
        int difficulty = 0;

        multiplier = 0f;

        int difficultyLength = MatchsFactory.Instance.costDifficultyMultipliers.Length;

        GFFResourcesCollection collection = null;

        difficulty = (int)_difficulty;

        // A difficulty past the end of the multiplier table reuses the last multiplier, so higher
        // difficulties never index out of range.
        if (difficulty >= difficultyLength)
        {
            multiplier = MatchsFactory.Instance.costDifficultyMultipliers[difficultyLength - 1];
        }
        else
        {
            multiplier = MatchsFactory.Instance.costDifficultyMultipliers[difficulty];
        }
        collection = null;
        // Only the first cost of the first entry is used; every difficulty is priced by scaling
        // it. For example, quantity 100 with multiplier 1.5 costs 150, and 0.25 costs 25. The
        // result is floored, so 2.5 becomes 2.
        if (costsArray.Length > 0 && costsArray[0].costs.Length > 0)
        {
            int cost = Mathf.FloorToInt(costsArray[0].costs[0].quantity * multiplier);
            collection = new GFFResourcesCollection(costsArray[0].costs[0].type, cost);
        }

        // Always a one-element array. The element is null when no base cost is configured.
        return new GFFResourcesCollection[] { collection };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DoMultiChestsRoll()
    {
        // Random.Range with float bounds includes both ends. Together with >=, a probability of 1
        // always succeeds.
        float diceRoll = Random.Range(0f, 1f);

        if (multiChestsRewardProbability >= diceRoll)
        {
            return true;
        }

        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetFame(MatchDifficulties _difficulty, PlayerCombatDataForFameAndXp _current, PlayerCombatDataForFameAndXp _opponent, bool _hasWon)
    {
        int result;
        float multiplier = 1f;

        // The factor is positive when the current fighter has more power than the opponent.
        float differenceFactor = GetPowerDifferenceFactor(_current, _opponent);

        // On a loss the factor is mirrored before the curve is read. Losing to a stronger opponent
        // then reads the same side of the curve as beating a weaker one.
        if (!_hasWon)
        {
            differenceFactor *= -1f;
        }

        multiplier = MatchsFactory.Instance.fameModiferByCombatDifficulty.Evaluate(differenceFactor);

        if (_hasWon)
        {
            // A win always gives at least 1 fame, even when the curve gives 0 or a negative value.
            // With BASE_COMBAT_FAME 10 and a curve value of 1.2, the result is 12.
            result = Mathf.RoundToInt(multiplier * MatchsFactory.BASE_COMBAT_FAME);
            result = Mathf.Max(1, result);
        }
        else
        {
            // A loss always takes at least 1 fame. With BASE_COMBAT_FAME 10 and a curve value of
            // 0.5, the result is -5.
            result = Mathf.RoundToInt(multiplier * MatchsFactory.BASE_COMBAT_FAME * -1);
            result = Mathf.Min(-1, result);
        }

        return Mathf.RoundToInt(result);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual float GetPowerDifferenceFactor(PlayerCombatDataForFameAndXp _current, PlayerCombatDataForFameAndXp _opponent)
    {
        return GetPowerDifferenceFactor(_current.combatPower, _opponent.combatPower);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetPowerDifferenceFactor(int _currentPower, int _opponentPower)
    {
        int power = _currentPower;

        // The curve is read at the lower of the two powers, so the scale depends on the weaker
        // fighter.
        if (power > _opponentPower)
        {
            power = _opponentPower;
        }

        float notUsedMultiplier = MatchsFactory.Instance.powerDifferenceFactorCurve.Evaluate(power);

        // The power gap is expressed in level steps and scaled by the curve value. The sign
        // follows current minus opponent.
        float factor = (_currentPower - _opponentPower) / FighterManager.fighterPowerDifferenceBetweenLevels * notUsedMultiplier;

        return factor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public T GetCombatModeSO<T>() where T : CombatModeSO
    {
        // A direct cast: it throws if combatModeSO is not a T. A null combatModeSO comes back as
        // null.
        T es = (T)combatModeSO;

        return es;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T LoadBaseMatchFromResources<T>(string _folder) where T : BaseMatch
    {
        // Returns null when no asset of type T exists at this path.
        T combatSO = Resources.Load<T>(_folder);

        return combatSO;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static MultiplayerEvent GetBaseMatchFromMultiplayerEventsController(string _id)
    {
        MultiplayerEvent multiplayerEvent = null;

        multiplayerEvent = MultiplayerEventsController.Instance.GetCachedEventFromServer(_id);

        return multiplayerEvent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FixFightRestrictionsForHeroes(ref FighterClassRestrictionsSV[] _restrictions)
    {
        if (_restrictions.Length <= 0)
        {
            var copyList = new List<FighterClassRestrictionsSV>()
            {
                new FighterClassRestrictionsSV()
            };
            copyList[0].fighterType = FighterTypes.ALL;
            copyList[0].quantity = 3;
            _restrictions = copyList.ToArray();
        }
    }

    #region Auxiliar Types
    /// <summary>
    /// Serializable so Unity can edit the nested cost arrays per difficulty in the inspector.
    /// </summary>
    [System.Serializable]
    public class CostsArray
    {
        public GFFResourcesCollection[] costs;
    }

    public class PlayerCombatDataForFameAndXp
    {
        public int combatPower;
        public int combatPowerMean;
        public int playerPower;
        public int playerFame;

        public PlayerCombatDataForFameAndXp() { }

        public PlayerCombatDataForFameAndXp(int _combatPower, int _combatPowerMean, int _playerPower, int _playerFame)
        {
            combatPower = _combatPower;
            combatPowerMean = _combatPowerMean;
            playerPower = _playerPower;
            playerFame = _playerFame;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            string result = string.Format
                (
                "[PlayerCombatDataForFameAndXp]" +
                " combatPower:{0}" +
                " combatPowerMean:{1}" +
                " playerPower:{2}" +
                " playerFame:{3}",
                combatPower,
                combatPowerMean,
                playerPower,
                playerFame
                );

            return result;
        }
    }
    #endregion
}
