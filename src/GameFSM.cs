/*
 * Runs the game's top-level state machine as a single object that survives scene loads. Awake
 * keeps the first instance and destroys any later duplicate. Setup, delayed on the Splash scene,
 * sets the feature flags and save manager, registers every state, and may start the initialization
 * bootstrap. OnApplicationPause moves to the background state on pause and picks a recovery path
 * on resume, based on the last entered state. LoadAll reads game and user saves, creating a fresh
 * user when none is stored, and CompleteInitBoostrap restarts the bootstrap from the current
 * state.
 */
using GameSparks.Api.Messages;
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public partial class GameFSM : MonoBehaviour 
{
    #region FIELD/PROPERTY

    /// <summary>
    /// Set by the first instance in Awake; any later instance finds it non-null and destroys its
    /// own GameObject.
    /// </summary>
    public static GameFSM Instance { get; set; }

    public FSM fsm { get; private set; }

    public bool FirstExecution { get; set; }

    public bool JustOpened { get; private set; }

    /// <summary>
    /// Unlike Setup, which writes the backing field directly, this setter also activates or
    /// deactivates the save manager at once, so it needs saveGameManager already assigned by Setup.
    /// </summary>
    public bool EnableSaveGame
    {
        get { return enableSaveGame; }
        set
        {
            enableSaveGame = value;
            if (enableSaveGame) saveGameManager.Activate();
            else saveGameManager.Deactivate();
        }
    }

    public bool InitBoostrapRunning { get; private set; }

    public HelpShiftManager HelpShiftProperty { get; private set; }
    
    public bool IsExitting { get; private set; }

    public bool IsInitializationDone { get; private set; }

    public string DeviceUniqueIdentifier
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public string DeviceIdentifier
    {
        get
        {
            // Built on first read and cached, e.g. "Android_name_model_gpu"; it is rebuilt only
            // while the cached string is null or empty.
            if (string.IsNullOrEmpty(m_deviceIdentifier))
            {
                m_deviceIdentifier = string.Format("{0}_{1}_{2}_{3}",
                    Application.platform, SystemInfo.deviceName, SystemInfo.deviceModel, SystemInfo.graphicsDeviceName);
            }
            return m_deviceIdentifier;
        }
    }

    public GameVars GameVars { get; private set; }

    public bool MultiDeviceMode
    {
        get { return isMultideviceMode; }
        // Changing the mode makes the save manager recompute its save threshold immediately.
        set
        {
            isMultideviceMode = value;
            saveGameManager.RefreshSaveThreshold();
        }
    }

    public bool HasDeviceChanged
    {
        get { return hasDeviceChanged; }
        set { hasDeviceChanged = value; }
    }

    public int InitCount
    {
        get { return initCount; }
        set { initCount = value; }
    }

    public static bool RequireSaveAfterInit
    {
        get { return requireSaveAfterInit; }
        set
        {
            requireSaveAfterInit = value;
        }
    }

    public static Stopwatch Stopwatch
    {
        get { return stopwatch; }
    }

    public static event OnInitializeHandler SceneInitialized;

    public static event Action SceneExit;

    public static event Action<float> OnInitializationProgressChange;

    public static event Action OnOnlineInitialized;

    public static event Action OnLoginStarts;

    /// <summary>
    /// Reads and writes go through gameData, so this needs LoadAll to have run first.
    /// </summary>
    public static OnlineTaskManagerData TaskSaveGame
    {
        get { return gameData.taskSaveGame; }
        set { gameData.taskSaveGame = value; }
    }

    #endregion

    void Awake ()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

        // On the Splash scene Setup runs 0.16 seconds later through Invoke by name; on any other
        // scene it runs at once.
        if (SceneManager.GetActiveScene().name == "Splash")
            Invoke("Setup", 0.16f);
        else
            Setup();
    }

    void Setup()
    {
        Application.targetFrameRate = 60;
        // Non-debug builds force saving and the tutorial on, hide the debug panel and write
        // compressed, encrypted saves; the developer menu block below can still override saving
        // and the tutorial.
        if (Debug.isDebugBuild == false)
        {
            Application.targetFrameRate = 60;
            enableSaveGame = true;
            enableTutorial = true;
            enableDebugPanel = false;
            writeMode = ConversionMode.CompressedAndEncrypted;
        }

        if (DeveloperMenu.DeveloperMenuEnabled)
        {
            enableSaveGame = DeveloperMenu.SaveGameEnabled;
            enableTutorial = DeveloperMenu.TutorialEnabled;
            enableDebugPanel = true;
        }

        // SaveGameManager must sit on the same GameObject, and it is initialized with writeMode
        // before being switched on or off.
        saveGameManager = GetComponent<SaveGameManager>();
        saveGameManager.Initialize(writeMode);
        if (enableSaveGame)
        {
            saveGameManager.Activate();
        }
        else
        {
            saveGameManager.Deactivate();
        }

        // Every state is registered here, before any ChangeState or bootstrap call can reach the
        // machine.
        fsm = FSM.CreateFSM(this);

        fsm.AddFSMState(
            androidAskForPermissionsState,
            localInitState,
            onlineInitState,
            onlineInitForMaintenanceState,
            checkCanPlayState,
            downloadContentState,
            graphicsConfigurationState,
            finalInitGameState,
            goToBackgroundState,
            developerSceneState,
            multiplayerCombatHandshakeState,
            cityState,
            mapState,
            clanWarsState,
            loadingState,
            combatState,
            restartState
        );

        // Keeps this controller and its state machine alive across scene changes.
        DontDestroyOnLoad(this.gameObject);

        tutorialHelper = new TutorialHelper();
        dialogManager = new DialogManager();
        prefabs.InstantiatePrefabs(this);

        HelpShiftProperty = this.GetComponent<HelpShiftManager>();
        this.GameVars = new GameVars();

        // Scenes in this list skip the automatic bootstrap, so CompleteInitBoostrap has to be
        // called for them another way.
        if (scenesToAvoidAutomaticInitialization.Contains(SceneManager.GetActiveScene().name) == false)
        {
            CompleteInitBoostrap();
        }

        // OnApplicationPause checks this flag and ignores pauses that arrive before Setup has
        // finished.
        isSetup = true;
    }

    void OnEnable()
    {
        GameSparks.Api.Messages.ScriptMessage_BANNED_MESSAGE.Listener += PlayerBannedMessageListener;

        InternetConnectionChecker.OnInternetConnectionFound += InternetConnectionChecker_OnInternetConnectionFound;
    }

    void OnDisable()
    {
        GameSparks.Api.Messages.ScriptMessage_BANNED_MESSAGE.Listener -= PlayerBannedMessageListener;

        InternetConnectionChecker.OnInternetConnectionFound -= InternetConnectionChecker_OnInternetConnectionFound;
    }

    void OnDestroy()
    {
    }

    void OnApplicationPause(bool _pauseStatus)
    {
        if (isSetup == false) return;

        if (_pauseStatus == true)
        {
            // A bootstrap cut short by a pause is interrupted and its flag cleared, so that a
            // later call can start a new one.
            if (InitBoostrapRunning == true)
            {
                CommonInitializationState commonInitializationState = fsm.GetCurrentState() as CommonInitializationState;
                if (commonInitializationState != null)
                {
                    commonInitializationState.Interrupt();
                }
                InitBoostrapRunning = false;
            }
            fsm.ChangeState(goToBackgroundState);
        }
        else
        {
            // If loading was headed into the multiplayer handshake, the reconnection is abandoned.
            // In City the game reloads toward initialization; elsewhere City is force-loaded.
            if (lastEnteredState == loadingState)
            {
                if (loadingState.nextState == multiplayerCombatHandshakeState)
                {
                    // Broken reconnexion. Go to initialization
                    Scene activeScene = SceneManager.GetActiveScene();
                    if (activeScene.name == "City")
                    {
                        multiplayerCombatHandshakeState.Interrupt();
                        fsm.ChangeState(loadingState, new Hashtable { { "toInitialization", true } });
                    }
                    else
                    {
                        multiplayerCombatHandshakeState.Interrupt();
                        SceneLoader.ForceCanLoad();
                        GoToCityScene();
                    }
                }
                else
                {
                    fsm.ChangeState(loadingState, new Hashtable { { "toInitialization", true } });
                }
            }
            else if (lastEnteredState == multiplayerCombatHandshakeState)
            {
                multiplayerCombatHandshakeState.Interrupt();
                SceneLoader.ForceCanLoad();
                GoToCityScene();
            }
            else
            {
                // From any other state, resuming reruns only part of the bootstrap.
                PartialInitBoostrap("Return from background");
            }
        }
        EventTracker.Instance.BackgroundEvent(_pauseStatus);
    }

    #region UTILS

    public void LoadAll(ConversionMode _mode, bool _ignoreAlreadyLoadedFiles)
    {
        gameData = LocalSaveGame<GameData>.Load(typeof(GameData).ToString(), _mode, _ignoreAlreadyLoadedFiles);

        userSaveGame = LocalSaveGame<UserLocalData>.Load(typeof(UserLocalData).ToString(), _mode, _ignoreAlreadyLoadedFiles);
        // A null user means no user was stored, so a new one is created and reset for online play
        // with an empty encrypted ID.
        if (userSaveGame.user == null)
        {
            // A first start has no save file: the player starts as a new user.
            userSaveGame.SetUserInfo(new UserInfo());
            userSaveGame.user.ResetForOnline();
            userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);
        }

        // Runs for both a loaded user and a freshly created one.
        userSaveGame.user.OnLoad();
    }

    public void CompleteInitBoostrap()
    {
        // Prevents a second bootstrap from overlapping one already running.
        if (InitBoostrapRunning == true)
        {
            return;
        }

        // Saving stays off during the bootstrap. Progress resets to None and the step counter is
        // bumped, and the stopwatch restarts so it times only this run.
        saveGameManager.ToggleSaving(false);
        currentInitBoostrapState = GameFsmInitBoostrap.None;
        IncreaseInitializationStep(true);
        Stopwatch.Reset();
        Stopwatch.Start();
        ContinueInitBoostrap(fsm.GetCurrentState(), true, false);
    }

    #endregion
}
