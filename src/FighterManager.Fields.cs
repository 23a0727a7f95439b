/*
 * Holds FighterManager's fixed rules and designer-set data: static constants, events for
 * experience, level-up and damage, lookup tables, name lists, curves, and the nested data classes
 * these tables are built from. The progression methods divide a meta level by LEVELS_PER_RANK to
 * get rank and level, and cap ranks with MAX_RANKS_PLAYER. Fighter instantiation looks up a
 * GladiatorClass in gladiatorTypesArray to reach its prefab collection and stats wrapper.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FighterManager's constants and the tables and settings its pieces read.
/// </summary>
public partial class FighterManager
{
    // Set in the static constructor.
    public static readonly string ACTIVE_SKILLS_FOLDER;
    public static readonly string PASSIVE_SKILLS_FOLDER;
    /// <summary>
    /// GetFighterRankForNewFighters compares the remainder of the average meta level against these
    /// thresholds. A remainder at or above MIN_UNIT_FOR_INCREASE_RANK always adds one rank. A
    /// remainder strictly between MAX_UNIT_FOR_NOT_INCREASE_RANK and MIN_UNIT_FOR_INCREASE_RANK
    /// adds one rank with a probability from InverseLerp. With thresholds of 4 and 8, a remainder
    /// of 6 gives t = 0.5, a 50% chance.
    /// </summary>
    private static readonly float MIN_UNIT_FOR_INCREASE_RANK;
    private static readonly float MAX_UNIT_FOR_NOT_INCREASE_RANK;
    /// <summary>
    /// This threshold is the only one used for the special statue, and reaching it adds a rank with
    /// no random roll.
    /// </summary>
    private static readonly float MIN_UNIT_FOR_INCREASE_RANK_SPECIAL;
    public static readonly int FIGHTER_NAME_MAX_LENGH;
    public static readonly float fighterPowerDifferenceBetweenLevels;
    /// <summary>
    /// Meta level equals rank * LEVELS_PER_RANK + lvl. Every rank and level conversion divides by
    /// this value or takes the remainder.
    /// </summary>
    public static readonly int LEVELS_PER_RANK;
    /// <summary>
    /// GetLevelData and new-fighter ranks clamp to 0..MAX_RANKS_PLAYER - 1, while the shown 1-based
    /// rank clamps to MAX_RANKS_PLAYER.
    /// </summary>
    public static readonly int MAX_RANKS_PLAYER;
    /// <summary>
    /// GetMaxMetalevel multiplies this by LEVELS_PER_RANK unless only the player-achievable maximum
    /// is requested.
    /// </summary>
    public static readonly int MAX_RANKS_WITH_OFFSET;
    public static readonly int MAX_TRAINING_LEVEL;
    public static readonly FighterStatueEquipmentOptions DEFAULT_STATUE_EQUIPMENT_OPTIONS;
    public static readonly int MAX_RARITY_LEVEL;
    private static readonly string[] MERGE_IGNORE_METHODS;

    public delegate void FighterExpHandler(FighterData _data, int _exp);
    public delegate void FighterLevelUpHandler(FighterData.LevelData _levelData, int _totalExperience, bool _silently);
    public delegate void FighterDamageHandler(FighterData _data, float _normalizedHealth);

    public event FighterExpHandler OnFighterExpEvent;
    public event FighterLevelUpHandler OnFighterLevelUpEvent;
    public event FighterDamageHandler OnFighterDamageEvent;

    /// <summary>
    /// GetFighterClass returns the first entry whose gladiatorType matches. FighterTypes.ALL never
    /// matches and gives null.
    /// </summary>
    public GladiatorClass[] gladiatorTypesArray = new GladiatorClass[0];
    public HeroFightersUnlocks heroesUnlocks;
    public FighterTypeUnlockSO fighterTypeUnlockTable;
    public UnlocksTableSO commonUnlocksTable;
    public UnlocksTableSO heroUnlocksTable;
    public UnlocksTableSO[] unlocksTables = new UnlocksTableSO[0];
    public UnlocksTableSO[] heroUnlocksTables = new UnlocksTableSO[0];
    public UnlockTypeIcon[] unlockIcons = new UnlockTypeIcon[0];
    /// <summary>
    /// ResetTrainingLost reads the loss delay here, keyed by meta level and training, and does so
    /// only for non-hero fighters.
    /// </summary>
    public TrainingLossTimes trainingLossTimes;
    public AutoEquipableLootTable weaponsLootTable;
    public AutoHelmetLootTable helmetsLootTable;
    public AutoEquipableLootTable utils1LootTable;
    public AutoEquipableLootTable utils2LootTable;
    [SerializeField] private EloConfiguration.EloStatWeight[] m_eloStatWeights;
    public StatsModifiersByRarity[] modifiersByRarity = new StatsModifiersByRarity[0];
    public FighterStatus[] fightersStatus = new FighterStatus[0];
    // Hard-coin price of a fighter by rarity index.
    [SerializeField] private FighterCostRarity[] fighterCostsByRarity = new FighterCostRarity[0];
    // Cached by GetPlayerItemRarities for bot generation.
    private Rarity[] playerAverageRarities;
    public FighterStatSO[] statsForAI = new FighterStatSO[0];
    public AnimationCurve saveRollChancesByPowerDifference = new AnimationCurve();
    public Sprite allFightersSprite;
    public string[] maleNames = new string[0];
    public string[] femaleNames = new string[0];
    public string[] randomSurnames = new string[0];
    public AnimationCurve powerMetalevelBase = new AnimationCurve();
    public AnimationCurve powerMetalevelForEnemyOneHand = new AnimationCurve();
    public AnimationCurve powerMetalevelForEnemyTwoHands = new AnimationCurve();
    public AnimationCurve powerMetalevelForEnemySpear = new AnimationCurve();
    public AnimationCurve powerMetalevelForEnemyDual = new AnimationCurve();
    /// <summary>
    /// The static constructor runs before any instance exists, so this initializer copies the
    /// already assigned MAX_TRAINING_LEVEL.
    /// </summary>
    public int maxTraining = MAX_TRAINING_LEVEL;
    public int skillsToChoose = 2;
    public bool autoLevelUp;
    public bool clampExp = true;
    private bool generatedTwoFirstSkills;
    [SerializeField] private SkillScriptableObject[] firstTwoSkills;

    public enum RaritySkinConfigs
    {
        RANDOM,
        FIXED,
        PREMIUM
    }

    public partial class GladiatorClass
    {
        public FighterTypes gladiatorType;
        /// <summary>
        /// GetFighterInfo returns the first entry whose city and combat prefabs match. The visual
        /// prefab must match too, unless that check is ignored.
        /// </summary>
        public CharacterInfo[] prefabsCollection = new CharacterInfo[0];
        /// <summary>
        /// Non-hero fighters get their stats prefab from this wrapper's GameObject, while heroes
        /// get theirs from heroesUnlocks by name.
        /// </summary>
        public FighterStatsMonobehaviourWrapper statsWrapper;
        public WeaponCatchingTypes catchingType;
        public Sprite classSp;
        public string defaultRightWeapon;
        public string defaultLeftWeapon;
        public string defaultHelmet;
    }

    public partial class CharacterInfo
    {
        public string visualPrefab;
        public string cityPrefab;
        public string combatPrefab;
        public string descriptionKey;
        public bool isFemale;
        public List<StaticLootItem> availableActiveSkills = new List<StaticLootItem>();
        public List<StaticLootItem> availablePassiveSkills = new List<StaticLootItem>();
        public RarityVisualConfigs[] raritySkinConfigs = new RarityVisualConfigs[0];

        public partial class RarityVisualConfigs
        {
            public Rarity rarity;
            public RaritySkinConfigs raritySkinConfig;
        }
    }

    public partial class UnlockInfo
    {
        public int metaLevel;
        public UnlockEntry[] unlockEntries = new UnlockEntry[0];

        public partial class UnlockEntry
        {
            public UnlockTypes unlockType;
            public int value;
        }
    }

    public partial class UnlockTypeIcon
    {
        public UnlockTypes unlockType;
        public Sprite icon;
    }

    public partial class FighterStatus
    {
        public TaskTypes taskType;
        public Sprite icon;
        public string key;
    }

    public partial class FighterGenerationOverrideFields
    {
        public string fighterName;
        public ActiveSkillSO.ActiveSkillSOSerializable[] activeSkills;
        public PassiveSkillSO.PassiveSkillSOSerializable[] passiveSkills;
        public SkinConfigScriptableObject skinConfigColorOverride;
    }

    public partial class StatsModifiersByRarity
    {
        public FighterStatModifierSO.SerializableFighterStatModifier[] modifiers = new FighterStatModifierSO.SerializableFighterStatModifier[0];
    }
}

