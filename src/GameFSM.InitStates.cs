using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using DG.Tweening;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
#if UNITY_ANDROID
using GooglePlayGames;
#endif
using GameSparks.Core;

public partial class GameFSM: MonoBehaviour
{
    static GameFSM()
    {
        INITIAL_ARMORY_CAPACITY = 5;
        INITIAL_CONSUMABLES_CAPACITY = 5;
        MAX_LOAD_RETRIES = 3;
        MAX_INITIALIZATION_STEPS = 5;
        SPLASH_TRANSITION = "SplashToGameTransition";
        CLOUDS_TRANSITION = "CloudsTransition";
        MULTIPLAYER_TRANSITION = "OnlineCombatTransition";
        MIN_DISK_SPACE = 75000000ul;
        adminId = null;
        initFailed = false;
        initSuccess = false;
        initFailedMessage = string.Empty;
        m_debugBoot = false;
        requireSaveAfterInit = false;
        stopwatch = new Stopwatch();
        lastMS = 0L;
        liveData = new LiveData();
        useScrambledData = true;
    }

    void OnInitBoostrapFinished()
    {
        InitBoostrapRunning = false;
        JustOpened = false;

        if (!GFFOnlineManager.PerformingMaintenance && RequireSaveAfterInit)
            SaveGameManager.Instance.SaveGameAndUpload("InitializationFinished", null);
    }

    [Serializable]
    public abstract partial class CommonInitializationState: FSMState
    {
        protected CommonInitializationState(): base()
        {
        }

        public override void Init()
        {
            base.Init();
            myOwner = owner as GameFSM;
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            interrupted = false;
        }

        public virtual void Interrupt()
        {
            interrupted = true;
        }
    }

    #region AndroidAskForPermissionsState

    [Serializable]
    public partial class AndroidAskForPermissionsState: CommonInitializationState
    {
        public bool AskForPermissionsIsDone
        {
            get; private set;
        }

        public override void Enter(Hashtable _parameters)
        {
            string title = null, content = null;

            base.Enter(_parameters);

            timeWhenUserSelectsCancelPermission = null;

            if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                AskForPermissionsIsDone = true;
                myOwner.ContinueInitBoostrap(this, true, false);
            }
            else
            {
                var language = Application.systemLanguage;
                var languageStr = language.ToString();
                languageStr = languageStr.ToLower();
                myOwner.LoadLocalizationForAndroid(textAsset, languageStr);
                title = RebornLocalization.Get(ANDROID_REQUEST_PREMISSIONS_TITLE_KEY);
                content = RebornLocalization.Get(ANDROID_REQUEST_PREMISSIONS_CONTENT_KEY);

                myOwner.prefabs.permissionWindow.Open(title, content, () =>
                {
                    timeWhenUserSelectsCancelPermission = DateTime.UtcNow;
                    UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                        () =>
                        {
                            AskForPermissionsIsDone = true;
                            myOwner.ContinueInitBoostrap(this, true, false);
                        },
                        () =>
                        {
                            ChangeState(myOwner.androidAskForPermissionsState, null);
                        }
                    );
                });
            }
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        static readonly string ANDROID_REQUEST_PREMISSIONS_TITLE_KEY = "ANDROID_REQUEST_PREMISSIONS_TITLE";
        static readonly string ANDROID_REQUEST_PREMISSIONS_CONTENT_KEY = "ANDROID_REQUEST_PREMISSIONS_CONTENT";

        public override void Update()
        {
            base.Update();

            if (!myOwner.prefabs.permissionWindow.IsOpened && timeWhenUserSelectsCancelPermission != null)
            {
                if (DateTime.UtcNow > timeWhenUserSelectsCancelPermission.Value.AddSeconds(timeToShowPermissionPopupAgain))
                    ChangeState(myOwner.androidAskForPermissionsState, null);
            }
        }
    }

    #endregion

    #region LocalInitState

    [Serializable]
    public class LocalInitState: CommonInitializationState
    {
        public LocalInitState()
        {
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            RequireSaveAfterInit = false;

            string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            if (!myOwner.scenesToInitializeOnline.Contains(sceneName))
                GFFOnlineManager.Instance.OnlineActivated = false;

            if (myOwner.scenesToInitializeOnlineAsMaintenance.Contains(sceneName))
            {
                GFFOnlineManager.PerformingMaintenance = true;
                GFFOnlineManager.Instance.OnlineActivated = true;
            }

            myOwner.LoadAll(myOwner.writeMode, false);

            if (TaskSaveGame == null)
                TaskSaveGame = new OnlineTaskManagerData();

            userSaveGame.GetUserInfo().RefreshDeviceName();

            if (gameData.armory.standardInventory == null ||
                gameData.armory.standardInventory.Count < INITIAL_ARMORY_CAPACITY)
            {
                gameData.InitArmory(INITIAL_ARMORY_CAPACITY, true);
                RequireSaveAfterInit = true;
            }
            if (gameData.inventoryConsumable.standardInventory == null ||
                gameData.inventoryConsumable.standardInventory.Count < INITIAL_CONSUMABLES_CAPACITY)
            {
                gameData.InitInventoryConsumable(INITIAL_CONSUMABLES_CAPACITY, true);
                RequireSaveAfterInit = true;
            }

            myOwner.FirstExecution = gameData.fighters.Count == 0 &&
                                     gameData.buildings.Count == 0 &&
                                     gameData.tutorialStages.Count == 0;

            GFFResourcesManager.Instance.Initialize(gameData);

            OrbManager.Instance.Initialize(gameData);

            DOTween.Init(true, true, LogBehaviour.ErrorsOnly);

            if (!GFFOnlineManager.PerformingMaintenance && myOwner.GetComponent<DoNewVersionOperations>().UpdateVersion(myOwner.gameVersion, gameData.gameVersion))
                RequireSaveAfterInit = true;

            gameData.SetFightersName();
            for (int j = 0; j < gameData.fighters.Count; ++j)
            {
                FighterData fighterData = gameData.fighters[j];
                int slotIndex = userSaveGame.GetThumbnailCacheSlotIndex(fighterData);

                if (slotIndex != -1)
                    ThumbnailManager.Instance.CacheSystem.ReserveSlot(slotIndex);
            }

            TimeManager.Instance.Initialize();

            myOwner.LoadLocalization(userSaveGame.language);

            AchievementsManager.Instance.Initialize();
            myOwner.ContinueInitBoostrap(this, true, false);
        }
    }

    #endregion

    #region OnlineInitForMaintenanceState

    [Serializable]
    public partial class OnlineInitForMaintenanceState: CommonInitializationState
    {
        public OnlineInitForMaintenanceState(): base()
        {
        }

        public override void Enter(Hashtable _parameters)
        {
            base.Enter(_parameters);

            GFFOnlineManager.Instance.internetConnectionChecker.ForceCheck();
            if (_parameters.ContainsKey(USER_ID_KEY))
                userId = (string)_parameters[USER_ID_KEY];
            
            onlineInitCoroutine = myOwner.StartCoroutine(MaintenanceOnlineInitialization());
        }

        public override void Exit(FSMState _nextState)
        {
            base.Exit(_nextState);
        }

        public override void Interrupt()
        {
            base.Interrupt();

            if (onlineInitCoroutine != null)
                myOwner.StopCoroutine(onlineInitCoroutine);
        }

        IEnumerator MaintenanceOnlineInitialization()
        {
            initFailed = false;

            initSuccess = false;
            initFailedMessage = string.Empty;

            if (!GFFOnlineManager.Instance.OnlineActivated)
            {
                myOwner.ContinueInitBoostrap(this, true, false);
                initFailedMessage = "Couldn't initialize online because GFFOnlineManager isn't activated";
                initFailed = true;
                yield break;
            }

            bool onlineInitialized = false;
            bool onlineInitFinished = false;
            bool internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
            
            if (!internetAvailable && GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
            {
                while (GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
                    yield return new WaitForEndOfFrame();

                internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
            }

            if (!internetAvailable)
            {
                myOwner.ContinueInitBoostrap(this, true, false);
                initFailedMessage = "Couldn't initialize online because there isn't internet available";
                initFailed = true;
                yield break;
            }

            // Online Initialization
            onlineInitialized = GFFOnlineManager.Instance.Initialized;
            onlineInitFinished = onlineInitialized;

            if (!onlineInitialized)
            {
                // We need to wait for the result.
                GFFOnlineManager.Instance.Init((result) =>
                {
                    onlineInitialized = result;
                    onlineInitFinished = true;
                });
            }

            while (!onlineInitFinished)
                yield return new WaitForEndOfFrame();
                
            if (!onlineInitialized)
            {
                myOwner.ContinueInitBoostrap(this, true, false);
                initFailedMessage = "Couldn't initialize online";
                initFailed = true;
                yield break;
            }

            while (!GFFOnlineManager.Instance.IsAvailable())
                yield return new WaitForEndOfFrame();

            bool authenticatedAsAdmin = false;
            bool authenticatedAsAdminSucceded = false;
            string userUnique = myOwner.DeviceUniqueIdentifier;
            string password = userUnique + myOwner.gamePWD;

            GFFOnlineManager.Instance.AuthenticateAsAdmin(userUnique, password, (response) =>
            {
                authenticatedAsAdmin = true;
                authenticatedAsAdminSucceded = (response != null && !response.HasErrors);
            });

            while (!authenticatedAsAdmin)
                yield return new WaitForEndOfFrame();

            if (!authenticatedAsAdminSucceded)
            {
                myOwner.ContinueInitBoostrap(this, true, false);
                initFailedMessage = "Couldn't authenticate as admin";
                initFailed = true;
                yield break;
            }

            bool userNameRequestFinished = false;
            string maintenanceUserName = null;
            GFFOnlineManager.Instance.RetrievePlayerUserName(userId, (userName, response) =>
            {
                maintenanceUserName = userName;
                userNameRequestFinished = true;
            });

            while (!userNameRequestFinished)
                yield return new WaitForEndOfFrame();

            if (string.IsNullOrEmpty(maintenanceUserName))
            {
                myOwner.ContinueInitBoostrap(this, true, false);
                initFailedMessage = "Couldn't retrieve the user name";
                initFailed = true;
                yield break;
            }

            GFFOnlineManager.PerformingMaintenance = true;

            bool lastSeenRequestFinished = false;
            GFFOnlineManager.Instance.GetLastSeen(userId, (lastSeen, response) =>
            {
                lastSeenRequestFinished = true;
            });

            while (!lastSeenRequestFinished)
                yield return new WaitForEndOfFrame();

            if (GFFOnlineManager.MaintenanceWriteEnabled)
            {
                bool maintenanceRequestFinished = false;
                bool maintenanceRequestSucceded = false;
                GFFOnlineManager.Instance.SetMaintenanceMode(true, false, userId, (response) =>
                {
                    maintenanceRequestFinished = true;
                    maintenanceRequestSucceded = response != null && !response.HasErrors;
                });

                while (!maintenanceRequestFinished)
                    yield return new WaitForEndOfFrame();

                if (!maintenanceRequestSucceded)
                {
                    myOwner.ContinueInitBoostrap(this, true, false);
                    initFailedMessage = "Couldn't set maintenance mode";
                    initFailed = true;
                    yield break;
                }
            }

            bool authenticatedAsUser = false;
            bool authenticatedAsUserSucceded = false;

            maintenanceUserName = maintenanceUserName.ToUpper();

            GFFOnlineManager.Instance.AdminGetGameData(userId, (newGameData, newUserInfo, success) =>
            {
                authenticatedAsUser = true;
                authenticatedAsUserSucceded = success;
            });

            while (!authenticatedAsUser)
                yield return new WaitForEndOfFrame();

            if (!authenticatedAsUserSucceded)
            {
                initFailedMessage = "AdminGetGameData: Failed!";
                initFailed = true;
                yield break;
            }

            GFFOnlineManager.Instance.UserMaintenanceID = maintenanceUserName;
            new LocalSaveGame<GameData>();
            new LocalSaveGame<UserLocalData>();

            SaveGameManager.Instance.ForceLocalSave();
            GS.Reset();
            initSuccess = true;

            while (SaveGameManager.Instance.IsSaving)
                yield return new WaitForEndOfFrame();

            myOwner.RestartGame("DeveloperScene");
        }
    }

    #endregion
}
