/*
 * Declares MapManager's fields and the nested state classes it holds, one field per state. Each
 * nested state keeps a private myOwner back-reference to its MapManager. The idle state tracks the
 * current MapProgress step and exposes an OnMapProgressChange event that receives each new step.
 * The manager also keeps challenge unlock thresholds, random-mission counts and timing values in
 * hours and seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class MapManager
{
    public partial class MapManagerIdleState
    {
        // The idle state runs the map start-up steps in this order (see Enter).
        public enum MapProgress
        {
            /// <summary>
            /// NONE has the value 0, which is the default of any MapProgress field, so a fresh
            /// currentProgress reads NONE until it is set.
            /// </summary>
            NONE,
            GENERATE_EPIC_CHALLENGES,
            GENERATE_HARD_CHALLENGES,
            GENERATE_NORMAL_CHALLENGES,
            GENERATE_SINGLE_PLAYER_EVENTS,
            CONSUME_LAST_CHALLENGE,
            UNLOCK_NEW_PATH,
            BOSS_PRESENTATION,
            /// <summary>
            /// Declared last, so it has the value 8 and compares greater than every other step.
            /// </summary>
            MAP_INI_FINISHED
        }
    }
}

partial class MapManager
{
    public MapManagerConsumeLastChallengeState consumeLastChallengeState;
    public MapManagerGenerateAndUnlockPathsState generateAndUnlockPathsState;
    /// <summary>
    /// These three fields share the MapManagerGenerateChallengeState type, one for each of epic,
    /// hard and normal challenges.
    /// </summary>
    public MapManagerGenerateChallengeState generateEpicChallenges;
    public MapManagerGenerateChallengeState generateHardChallenges;
    public MapManagerGenerateChallengeState generateNormalChallenges;
    public MapManagerGenerateSinglePlayerEventState generateSinglePlayerEvents;
    /// <summary>
    /// An int threshold that stays 0 until it is set; normalChallengesToUnlockHard is the matching
    /// value for the step below.
    /// </summary>
    public int hardChallengesToUnlockEpic;
    public MapManagerIdleState idleState;
    public bool isSetup;
    public SoundManager.SoundAsset music;
    public int normalChallengesToUnlockHard;
    public MissionPath[] paths;
    public ScreenResolutionChanger screenResolutionChanger;
    public MapManagerGenerateBossesState showBossState;
    public Tutorial tutorial;
}
partial class MapManager
{
    partial class MapManagerConsumeLastChallengeState
    {
        public RandomMatchSnapshot challengeSnapshot;
        public RandomMapMission challengeToRemove;
        /// <summary>
        /// A private back-reference to the owning MapManager; each nested state class shown here
        /// declares its own copy.
        /// </summary>
        private MapManager myOwner;
        /// <summary>
        /// Coroutine handles start as null, so null means no coroutine has been stored here yet.
        /// </summary>
        public Coroutine removeChallengeCoroutine;
        public AudioClip removeChallengeSound;
        public GameObject removeEpicChallengeParticles;
        public GameObject removeHardChallengeParticles;
        public GameObject removeNormalChallengeParticles;
    }
}
partial class MapManager
{
    partial class MapManagerGenerateAndUnlockPathsState
    {
        public AbstractMissionButton campaignMissionPrefab;
        public GameProgress.CampaignProgress campaignProgress;
        public Caravan caravan;
        public CaravanUpgradeButton caravanUpgradePrefab;
        /// <summary>
        /// Has no initializer, so the array is null until some code assigns it.
        /// </summary>
        public int[] chestCount;
        /// <summary>
        /// Starts as an empty list rather than null; newUnlockedPath is initialized the same way.
        /// </summary>
        public List<GameObject> chestInstances = new List<GameObject>();
        public GameObject chestPrefab;
        /// <summary>
        /// Held as a double, so hours can be fractional.
        /// </summary>
        public double hoursToRespawnChests;
        public GameObject missionChestAppearParticles;
        public AudioClip missionChestAppearSound;
        public ChestController missionChestPrefab;
        private MapManager myOwner;
        public List<MissionPath> newUnlockedPath = new List<MissionPath>();
        public Coroutine unlockPathCoroutine;
    }
}
partial class MapManager
{
    partial class MapManagerGenerateBossesState
    {
        public bool bossGenerated;
        public float cameraTravelingTime;
        public Coroutine coroutine;
        public bool generatingBoss;
        public bool hasFinished;
        /// <summary>
        /// Private, so only the boss state's own code can read or write it; it starts at 0.
        /// </summary>
        private float m_safetyTimer;
        private MapManager myOwner;
        public MapBossInfo pendingBossToShowDialog;
    }
}
partial class MapManager
{
    partial class MapManagerGenerateSinglePlayerEventState
    {
        /// <summary>
        /// Private and static, so one flag is shared by every instance of this state; it reads
        /// false until it is set.
        /// </summary>
        private static bool MOVE_CAMERA_TO_THE_EVENT;
        public SerializableLiveEvent currentEvent;
        public bool firstInit;
        public GameData gameData;
        private GameObject m_missionButton;
        private MapManager myOwner;
        public GameObject singlePlayerEventAppearParticles;
    }
}
partial class MapManager
{
    partial class MapManagerIdleState
    {
        /// <summary>
        /// Handlers receive the MapProgress value being reported.
        /// </summary>
        public delegate void MapProgressChange(MapProgress _mapProgress);
        /// <summary>
        /// The event is null until something subscribes, so raising it needs a null check.
        /// </summary>
        public event MapProgressChange OnMapProgressChange;

        /// <summary>
        /// Typed as MapProgress, so it defaults to NONE.
        /// </summary>
        public MapProgress currentProgress;
        private MapManager myOwner;
    }
}

partial class MapManager
{
    /// <summary>
    /// Random-mission timing is kept in hours as a double, while the challenge outdating values
    /// below are whole seconds as ints.
    /// </summary>
    public double hoursToGenerateRandomMissions;
    /// <summary>
    /// Has no initializer, so the array is null until some code assigns it.
    /// </summary>
    public int[] randomMissionCount;
    public int secondsToOutdateHardChallenges;
    public int secondsToOutdateEpicChallenges;
}
