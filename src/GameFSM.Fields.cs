/*
 * Declares GameFSM's state: the start-up and game-state objects the state machine moves between,
 * the inspector settings, the static run-time data, and the nested per-state fields. Each
 * navigation method builds a Hashtable that names a target state under "nextState" and adds its
 * own payload. GoToScene then asks SceneLoader for the scene and, only if that call returns true,
 * enters loadingState with the table. Multiplayer combats and restarts skip the scene load and
 * change state directly. The file also holds a device-location query, a great-circle radius check,
 * and handlers that save the game or restart the bootstrap when an event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using static FSM;

/// <summary>
/// GameFSM's fields (set in the inspector on the Splash scene's GameFSM object, or kept at run
/// time), the enums and delegates its pieces name, and the scene navigation the game calls.
/// </summary>
public partial class GameFSM : MonoBehaviour
{
    /// <summary>
    /// Names the start-up steps. currentInitBoostrapState holds a value of this type.
    /// </summary>
    public enum GameFsmInitBoostrap
    {
        None,
        AndroidRequestPermission,
        LocalInit,
        ConfigureGameGraphics,
        OnlineInit,
        CheckCanPlay,
        DownloadContent,
        FinalInitCallBeforePlaying,
        Finished
    }

    public enum GameStates
    {
        None,
        City,
        WorldMap,
        ClanWars,
        Combat
    }

    /// <summary>
    /// Handler that takes the loaded UserInfo.
    /// </summary>
    public delegate void OnInitializeHandler(UserInfo _userInfo);

    #region Inspector

    public bool enableSaveGame = true;
    public bool enableTutorial = true;
    public bool enableDebugPanel;
    public bool enableFacebookLogin;
    /// <summary>A first start needs an online login before the game can be played.</summary>
    public bool requireOnlineFirstExecution;
    public ConversionMode writeMode = ConversionMode.CompressedAndEncrypted;
    public string gamePWD;
    public string gameVersion;
    public int compatibilityVersion;
    public int clanWarsCompatVersion;
    public int hardCoinRewardWhenChangeDefenseTeam;
    /// <summary>The match of the first combat, played before the city on a first start with the tutorial on.</summary>
    public BaseMatch firstCombatMatch;

    /// <summary>
    /// GraphicsConfigurationState applies the detected quality through its
    /// qualitySettingsConfigurator.
    /// </summary>
    public PrefabForInstantiate prefabs = new PrefabForInstantiate();

    /// <summary>Scenes whose GameFSM waits for CompleteInitBoostrap to be called from elsewhere.</summary>
    public List<string> scenesToAvoidAutomaticInitialization = new List<string>();
    /// <summary>Scenes that initialize online; on any other the online manager is switched off.</summary>
    public List<string> scenesToInitializeOnline = new List<string>();
    /// <summary>Scenes that initialize online as a maintenance session.</summary>
    public List<string> scenesToInitializeOnlineAsMaintenance = new List<string>();

    /// <summary>
    /// Each state is a field so the inspector can edit its serialized settings. The same instance
    /// is handed to fsm.ChangeState or placed under "nextState", so its fields persist between
    /// visits.
    /// </summary>
    public AndroidAskForPermissionsState androidAskForPermissionsState = new AndroidAskForPermissionsState();
    public LocalInitState localInitState = new LocalInitState();
    public OnlineInitState onlineInitState = new OnlineInitState();
    public OnlineInitForMaintenanceState onlineInitForMaintenanceState = new OnlineInitForMaintenanceState();
    public CheckCanPlayState checkCanPlayState = new CheckCanPlayState();
    public DownloadContentState downloadContentState = new DownloadContentState();
    public GraphicsConfigurationState graphicsConfigurationState = new GraphicsConfigurationState();
    public FinalInitCallBeforePlayingState finalInitGameState = new FinalInitCallBeforePlayingState();
    public GameGoToBackgroundState goToBackgroundState = new GameGoToBackgroundState();
    public DeveloperSceneState developerSceneState = new DeveloperSceneState();
    public MultiplayerCombatHandshakeState multiplayerCombatHandshakeState = new MultiplayerCombatHandshakeState();
    public CityState cityState = new CityState();
    public MapState mapState = new MapState();
    public ClanWarsState clanWarsState = new ClanWarsState();
    public LoadingState loadingState = new LoadingState();
    public CombatState combatState = new CombatState();
    public RestartState restartState = new RestartState();

    #endregion

    #region Run time

    public static readonly int INITIAL_ARMORY_CAPACITY;
    public static readonly int INITIAL_CONSUMABLES_CAPACITY;
    public static readonly int MAX_LOAD_RETRIES;
    public static readonly int MAX_INITIALIZATION_STEPS;
    public static readonly string SPLASH_TRANSITION;
    public static readonly string CLOUDS_TRANSITION;
    public static readonly string MULTIPLAYER_TRANSITION;
    public static readonly ulong MIN_DISK_SPACE;

    /// <summary>
    /// These are static, so they belong to the type rather than to an object and keep their values
    /// across scene loads.
    /// </summary>
    public static string adminId;
    public static bool initFailed;
    public static bool initSuccess;
    public static string initFailedMessage;
    public static bool m_debugBoot;
    private static bool requireSaveAfterInit;
    private static Stopwatch stopwatch;
    private static long lastMS;
    public static LiveData liveData;
    public static bool useScrambledData;

    public static UserLocalData userSaveGame;
    public static TutorialHelper tutorialHelper;
    public static DialogManager dialogManager;

    /// <summary>
    /// This is a plain delegate field, not an event, so any code may assign or invoke it.
    /// DeveloperSceneState invokes it with userSaveGame.user, and LoadingState raises
    /// onLoadingStarted at the start of each load that is not interrupted.
    /// </summary>
    public static Action<UserInfo> onUserDataLoaded;
    public static Action onLoadingStarted;
    /// <summary>
    /// As events, these can be raised only from inside GameFSM. Outside code can only subscribe or
    /// unsubscribe.
    /// </summary>
    public static event Action<UserInfo> OnUnhandledSceneLoaded;
    public static event Action OnInitializationFinished;

    public bool isSpectator;
    public string spectatorBanner;

    private SaveGameManager saveGameManager;
    private bool isSetup;
    private bool isMultideviceMode;
    private bool hasDeviceChanged;
    private int initCount;
    private string m_deviceIdentifier;
    private int initializationStep;
    private GameFsmInitBoostrap currentInitBoostrapState;
    private DateTime? dateTimeToSkipInitialization;
    private bool skipInitializationAfterBackground;
    /// <summary>
    /// GameState.Enter overwrites this with the current state, so it must be read before base.Enter
    /// to learn which state came before.
    /// </summary>
    private FSMState lastEnteredState;
    /// <summary>
    /// LoadingState.OnSceneLoad sets this to the active scene's name just before it enters the next
    /// state.
    /// </summary>
    private string currentSceneName;
    private Tutorial currentStateTutorial;
    private UserInfo netUserInfo;
    private Coroutine loadUserInfoCoroutine;
    private Coroutine loadAllCoroutine;

    #endregion

    #region Navigation

    /// <summary>
    /// Payload keys are added only for non-null arguments, so CityState can tell a missing value
    /// from a supplied one. GoToCityScene() builds a table holding only "nextState", and
    /// LoadingState strips that key before CityState sees the table.
    /// </summary>
    public void GoToCityScene(GameData _gameData = null, UserInfo _userInfo = null)
    {
        Hashtable parameters = new Hashtable { { "nextState", cityState } };
        if (_gameData != null)
            parameters["city"] = _gameData;
        if (_userInfo != null)
            parameters["user"] = _userInfo;
        GoToScene("City", parameters, CLOUDS_TRANSITION);
    }

    /// <summary>
    /// Waiting one frame lets the current frame finish before the city load starts.
    /// </summary>
    private IEnumerator DelayedGoToCityScene()
    {
        yield return null;
        GoToCityScene();
    }

    /// <summary>
    /// The first start with the tutorial on opens with the first combat (firstCombatMatch).
    /// </summary>
    private void GoToFirstCombat()
    {
        // The generated snapshot supplies both the scene to load and the "matchSnapshot" payload.
        MatchSnapshot firstMatch = MatchsFactory.Instance.GenerateMatchSnapshot(firstCombatMatch, MatchDifficulties.NORMAL, true);
        // Uses SPLASH_TRANSITION, while the other routes here use CLOUDS_TRANSITION.
        GoToScene(firstMatch.scene, new Hashtable { { "nextState", combatState }, { "matchSnapshot", firstMatch } }, SPLASH_TRANSITION);
    }

    public void GoToMapScene()
    {
        GoToScene("WorldMap", new Hashtable { { "nextState", mapState } }, CLOUDS_TRANSITION);
    }

    public void GoToClanWarsScene()
    {
        GoToScene("ClanWarsMap", new Hashtable { { "nextState", clanWarsState } }, CLOUDS_TRANSITION);
    }

    public void GoToCombatScene(MatchSnapshot _matchSnapshot, bool _withTransition = true)
    {
        // When _withTransition is false, the transition is null, so GoToScene asks SceneLoader for
        // a load with no transition.
        GoToScene(_matchSnapshot.scene, new Hashtable { { "nextState", combatState }, { "matchSnapshot", _matchSnapshot } }, _withTransition ? CLOUDS_TRANSITION : null);
    }

    public void GoToCombatReplay(MatchResult _matchResult)
    {
        // The scene comes from the snapshot stored in the result. The payload key is
        // "matchResultReplay" instead of "matchSnapshot".
        GoToScene(_matchResult.matchSnapshot.scene, new Hashtable { { "nextState", combatState }, { "matchResultReplay", _matchResult } }, CLOUDS_TRANSITION);
    }

    public void GoToSinglePlayerEventCombat(SerializableLiveEvent _event, int _stageIndex, MatchsFactory.GenerationDataForSnapshots _generationData)
    {
        // The stage snapshot is used only for its scene name. CombatState receives the event and
        // stage index, not the snapshot.
        MatchSnapshot stage = _event.GenerateStageMatchSnapshot(_stageIndex, _generationData);
        GoToScene(stage.scene, new Hashtable { { "nextState", combatState }, { CombatState.SP_EVENT_PARAMETER, _event }, { CombatState.SP_EVENT_STAGEINDEX_PARAMETER, _stageIndex } }, CLOUDS_TRANSITION);
    }

    public void GoToMultiplayerCombat(MultiplayerEvent _multiplayerEvent, MatchDifficulties _difficulty, string _enemyUserId, string _idOfMatchResultSummaryIfRevenge, bool _firstCandidate)
    {
        // No scene is loaded here. The handshake state gets the options directly, so the combat
        // scene loads only after that state moves on.
        fsm.ChangeState(multiplayerCombatHandshakeState, new Hashtable {
            { "MultiplayerEvent", _multiplayerEvent },
            { "matchDifficulty", _difficulty },
            { "enemyUserId", _enemyUserId },
            { "idOfMatchResultSummaryIfRevenge", _idOfMatchResultSummaryIfRevenge },
            { "firstCandidate", _firstCandidate } });
    }

    public void GoToRevengeCombat(MatchResultSummary _summary)
    {
        MultiplayerEvent multiplayerEvent = MultiplayerEventsController.Instance.GetLocalEvent(_summary.eventId);
        // A revenge match is fought against the summary's attacker. The summary id is passed so
        // the handshake can tell a revenge from a normal match, and firstCandidate is true.
        GoToMultiplayerCombat(multiplayerEvent, _summary.difficulty, _summary.attacker.playerId, _summary.GetId(), true);
    }

    public void GoToMultiplayerEventConfig(MultiplayerEvent _multiplayerEvent)
    {
        // Nothing navigates here. The callback from GetMultiplayerEventDateCallback is handed to
        // GetServerTime, so any scene change happens when that callback is invoked.
        GFFOnlineManager.Instance.GetServerTime(GetMultiplayerEventDateCallback(_multiplayerEvent));
    }

    private void GoToMultiplayerEventConfigAux(MultiplayerEvent _multiplayerEvent, DateTime _serverTime)
    {
        // Builds the event's configuration match for the given server time and opens it with the
        // clouds transition.
        GoToCombatScene(MatchsFactory.Instance.GenerateMultiplayerEventConfigMatch(_multiplayerEvent, _serverTime));
    }

    public void ReturnToPreviousScene()
    {
        // PreviousScene is recorded by LoadingState.Enter before each load, and "Empty" is never
        // recorded. Any other value, including null before the first load, returns to the city;
        // for example, "WorldMap" reopens the map.
        switch (loadingState.PreviousScene)
        {
            case "WorldMap":
                GoToMapScene();
                break;
            case "ClanWarsMap":
                GoToClanWarsScene();
                break;
            default:
                GoToCityScene();
                break;
        }
    }

    public void RetryCombatOnlyForDevelopment()
    {
        // Replays combatState.matchSnapshot, the snapshot CombatState holds, without a transition.
        GoToCombatScene(combatState.matchSnapshot, false);
    }

    public void RestartGame(string _sceneName = null)
    {
        // A null _sceneName is still stored under the key, so RestartState receives the entry
        // either way.
        fsm.ChangeState(restartState, new Hashtable { { RestartState.SCENE_NAME_PARAM_KEY, _sceneName } });
    }

    public bool IsTransitionAcitve()
    {
        return SceneLoader.ScemeTransitionRunning;
    }

    public void EndLoadingScreen()
    {
        SceneLoader.EndLoadingScreen();
    }

    /// <summary>
    /// Enters the loading state, which waits for the scene and then enters the state named in
    /// the parameters under "nextState".
    /// </summary>
    private void GoToScene(string _sceneName, Hashtable _parameters, string _transition)
    {
        // If LoadScene returns false, the state does not change and the parameters are dropped.
        // The second argument is true only when a transition name was given.
        if (SceneLoader.LoadScene(_sceneName, _transition != null, _transition))
            fsm.ChangeState(loadingState, _parameters);
    }

    #endregion

    #region Location

    /// <summary>
    /// Mean Earth radius, used by the haversine distance below.
    /// </summary>
    private const double EARTH_RADIUS_METERS = 6371000d;

    /// <summary>Asks the device for its position: (latitude, longitude), or false when it gives none.</summary>
    private IEnumerator GetGeoPlayerPosition(Action<bool, Vector2> _callback)
    {
        // If the user has turned location off, the callback gets false and the service is never
        // started.
        if (!Input.location.isEnabledByUser)
        {
            _callback(false, Vector2.zero);
            yield break;
        }

        Input.location.Start();
        // The coroutine yields one frame between status checks.
        while (Input.location.status == LocationServiceStatus.Initializing)
            yield return null;

        // Any status other than Running gives false and a zero vector. Stop runs in both cases, so
        // the service does not stay on after a single reading.
        bool running = Input.location.status == LocationServiceStatus.Running;
        Vector2 position = running ? new Vector2(Input.location.lastData.latitude, Input.location.lastData.longitude) : Vector2.zero;
        Input.location.Stop();
        _callback(running, position);
    }

    /// <summary>Whether two (latitude, longitude) points lie within the radius, in metres, of each other.</summary>
    public bool CheckIfPositionInsideARadius(Vector2 _center, Vector2 _position, int _radius)
    {
        // Haversine formula, with x read as latitude and y as longitude, both in degrees and
        // converted to radians. Example: (0,0) and (0,1) give dLon ≈ 0.01745, a ≈ 7.6e-5 and
        // distance ≈ 111,195 m. A radius of 100000 therefore returns false and a radius of 120000
        // returns true.
        double lat1 = _center.x * Math.PI / 180d, lat2 = _position.x * Math.PI / 180d;
        double dLat = lat2 - lat1, dLon = (_position.y - _center.y) * Math.PI / 180d;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        // Math.Min caps sqrt(a) at 1. Rounding near antipodal points could push it above 1, and
        // Asin would then return NaN.
        double distance = 2 * EARTH_RADIUS_METERS * Math.Asin(Math.Min(1d, Math.Sqrt(a)));
        return distance <= _radius;
    }

    #endregion

    /// <summary>Takes the online save chosen at start-up in place of the local one, when it could be loaded.</summary>
    private void DoLocalSocialFinalWork(bool _dataSucceed, GameData _onlineGameData, UserInfo _onlineUserInfo)
    {
        // When the load failed, nothing changes and the local save stays in use.
        if (_dataSucceed)
            DoOverwrite(_onlineUserInfo, _onlineGameData, null);
    }

    public static string GetCompleteAndUniquePath(string _fileName)
    {
        // For example, "Items" gives persistentDataPath + "/CSVItems.csv". The prefix is joined
        // directly to the name, so equal names always map to the same file.
        return string.Format("{0}/CSV{1}.csv", Application.persistentDataPath, _fileName);
    }

    private void PlayerBannedMessageListener(GameSparks.Api.Messages.ScriptMessage_BANNED_MESSAGE _message)
    {
        // A ban message restarts part of the bootstrap, passing the reason text to
        // PartialInitBoostrap.
        PartialInitBoostrap("Player banned");
    }

    private void InternetConnectionChecker_OnInternetConnectionFound()
    {
        // Regaining connectivity restarts part of the bootstrap in the same way as a ban message.
        PartialInitBoostrap("Internet connection found");
    }

    public void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        // Any resource change saves the whole game. The resource, the quantities and the source
        // are not used.
        SaveGameManager.Instance.SaveGame();
    }

    #region State fields

    public abstract partial class CommonInitializationState
    {
        /// <summary>
        /// NonSerialized keeps the owner back-reference out of the state's serialized data, so it
        /// is filled at run time.
        /// </summary>
        [NonSerialized] protected GameFSM myOwner;
        protected bool interrupted;
    }

    public partial class AndroidAskForPermissionsState
    {
        /// <summary>Texts of the permission window, read before the localization is loaded.</summary>
        public TextAsset textAsset;
        public float timeToShowPermissionPopupAgain = 5f;
        private DateTime? timeWhenUserSelectsCancelPermission;
    }

    public partial class OnlineInitForMaintenanceState
    {
        private const string USER_ID_KEY = "USER_ID";
        private string userId;
        private Coroutine onlineInitCoroutine;
    }

    public partial class OnlineInitState
    {
        private Coroutine onlineInitCoroutine;
        private float timeOutCounter;
        private bool solvingSaveGameConflictWithFacebook;
    }

    public partial class CityState
    {
        /// <summary>Developer switch: the city is built with no obstacle, whatever the save holds.</summary>
        public bool removeAllObstacles;
    }

    public partial class DownloadContentState
    {
        public CSVDownloader localizationDownloader;
        private Coroutine downloadContentCoroutine;
        /// <summary>Set by SinglePlayerEventsManager once every event image download has started.</summary>
        public bool allSinglePlayerEventsImagesDownloaded;
    }

    public partial class GraphicsConfigurationState
    {
        /// <summary>
        /// True only from the point Enter loads the additive detection scene until
        /// FinishGraphicConfigurationForAndroid. Update and Interrupt act on the scene only while
        /// it is set.
        /// </summary>
        private bool isDetectingQuality;
        /// <summary>
        /// Stays null until FindObjectOfType finds the object in the detection scene, which can
        /// take several frames.
        /// </summary>
        private FPSQualityAutoSetting autoSettings;
    }

    public partial class GameGoToBackgroundState
    {
        /// <summary>
        /// This state derives from FSMState directly, so it keeps its own owner reference, which
        /// Init sets.
        /// </summary>
        [NonSerialized] private GameFSM myOwner;
    }

    public partial class GameState
    {
        /// <summary>
        /// Set in Init by casting owner. It is null when the owner is not a GameFSM.
        /// </summary>
        [NonSerialized] protected GameFSM myOwner;
        /// <summary>Set on the loading state only: entering and leaving it leaves IsExitting as it is.</summary>
        public bool isLoadingState;
    }

    public partial class LoadingState
    {
        /// <summary>
        /// Only the key's presence matters. It marks an interrupted load: the earlier nextState and
        /// parameters are reused, and after entering that state OnSceneLoad calls
        /// PartialInitBoostrap.
        /// </summary>
        public const string GO_TO_INITIALIZATION_PARAMETER = "toInitialization";
        public GameState nextState;
        private bool toInitializationBeacuseOfInterruption;
        /// <summary>
        /// The same Hashtable passed to Enter, with "nextState" removed. It becomes the next
        /// state's parameters.
        /// </summary>
        private Hashtable _newStateParameters;
        /// <summary>
        /// Captured on Enter so that Exit re-enables the same EventSystem it disabled, even if
        /// EventSystem.current changes during the load.
        /// </summary>
        private EventSystem myEventSystem;
    }

    public partial class CombatState
    {
        /// <summary>
        /// Keys GoToSinglePlayerEventCombat uses for the event and its stage index.
        /// </summary>
        public const string SP_EVENT_PARAMETER = "singlePlayerEvent";
        public const string SP_EVENT_STAGEINDEX_PARAMETER = "singlePlayerEventStageIndex";
        public bool testMatch;
        public bool testReplay;
        public bool testSinglePlayerEvent;
        public BaseMatch exampleMatch;
        public TextAsset exampleSerializedReplay;
        public string singlePlayerEventTestId;
        public int singlePlayerEventTestStageIndex;
        /// <summary>
        /// Public because RetryCombatOnlyForDevelopment reads it to replay the same match.
        /// </summary>
        public MatchSnapshot matchSnapshot;
        private MatchResult matchResultReplay;
        private SerializableLiveEvent singlePlayerEvent;
        /// <summary>The result of the last combat played, set when its results are shown.</summary>
        public MatchResult lastCombatResult;
    }

    public partial class RestartState
    {
        /// <summary>
        /// Key that RestartGame uses for the scene name in its table.
        /// </summary>
        public const string SCENE_NAME_PARAM_KEY = "sceneName";
        private Hashtable parameters;
        private string nextScene;
    }

    public partial class MultiplayerCombatHandshakeState
    {
        private static readonly int MAX_RETIRES;
        private static readonly int MATCHAMKING_NUM_RESULTS;

        /// <summary>When no rival is found, the combat is played against a generated one.</summary>
        public bool generateDummyMatchIfNoEnemies = true;

        private bool interrupted;
        private bool firstCandidate;
        private int newOpponentRequestCounter;
        private MultiplayerEvent multiplayerEvent;
        private MatchDifficulties matchDifficulty;
        private string idOfMatchResultSummaryIfRevenge;
        private Coroutine downloadCoroutine;
        private EnemyCandidate nextCandidate;
        private readonly List<EnemyCandidate> enemiesCandidates = new List<EnemyCandidate>();
        private readonly List<EnemyCandidate> alreadyDiscartedCandidates = new List<EnemyCandidate>();
        /// <summary>
        /// Starts at -1, one place before the first element of enemiesCandidates.
        /// </summary>
        private int enemiesCandidatesIndex = -1;
        private int totalCandidatesNumber;

        private partial class EnemyCandidate
        {
            /// <summary>
            /// Both constructors only set UserId. This one takes the id as given, while the other
            /// copies it from a leaderboard entry.
            /// </summary>
            public EnemyCandidate(string _userId)
            {
                UserId = _userId;
            }

            public EnemyCandidate(LeaderboardPlayerInfo _playerInfo)
            {
                UserId = _playerInfo.userId;
            }
        }
    }

    #endregion
}
