using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using Facebook.Unity;
using GameSparks.Core;

public partial class GameFSM : MonoBehaviour {   
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PartialInitBoostrap(string _reason)
    {           
        // Re-entry guard. The flag is set by ContinueInitBoostrap and only cleared after the
        // Finished state has chosen the game state.
        if (InitBoostrapRunning)
            return;
        
        if (scenesToAvoidAutomaticInitialization.Contains(SceneManager.GetActiveScene().name))
            return;

        // Saving stays off for the whole sequence. The Finished case turns it back on unless a
        // tutorial is active.
        saveGameManager.ToggleSaving(false);

        bool skipInitialization = skipInitializationAfterBackground || GFFOnlineManager.PerformingMaintenance;
        if (!skipInitialization && dateTimeToSkipInitialization.HasValue ) {
            DateTime utcNow = TimeManager.Instance.GetUTCNow();
            // The stored value is a deadline in the future, so subtracting now leaves a positive
            // span while the app came back before the deadline, and that is what lets
            // initialization be skipped.
            TimeSpan elapsedSinceLastTime = dateTimeToSkipInitialization.Value - utcNow;
            skipInitialization = elapsedSinceLastTime.TotalSeconds > 0;
            // The deadline is consumed here so it only ever applies to the first restart after
            // going to the background.
            dateTimeToSkipInitialization = null;
        }

        if (skipInitialization) {
            // Finished is never advanced, so the next call goes straight to the Finished case and
            // skips every setup state.
            currentInitBoostrapState = GameFsmInitBoostrap.Finished;
        } else {
            bool askForPermissionsDone = androidAskForPermissionsState.AskForPermissionsIsDone;
            if (askForPermissionsDone) {
                if (!graphicsConfigurationState.GraphicConfigurationDone) {
                    // With permissions done, the sequence resumes one step ahead of the state set
                    // here. Setting LocalInit resumes at graphics configuration, and setting
                    // ConfigureGameGraphics resumes at online login. This depends on the enum
                    // order matching the switch below.
                    currentInitBoostrapState = GameFsmInitBoostrap.LocalInit;
                } else {
                    currentInitBoostrapState = GameFsmInitBoostrap.ConfigureGameGraphics;
                }
            } else {
                // None advances to AndroidRequestPermission, so a fresh start runs the whole
                // sequence. ContinueInitBoostrap also treats None as the app having just opened.
                currentInitBoostrapState = GameFsmInitBoostrap.None;
            }
        }


        // Progress restarts at step 0 and the stopwatch measures the full run.
        IncreaseInitializationStep(true);
        Stopwatch.Reset();
        Stopwatch.Start();
        ContinueInitBoostrap(fsm.GetCurrentState());
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ContinueInitBoostrap(FSM.FSMState _currentState, bool _userIsAllowedToPlay = true, bool _saveGameOverriden = false)
    {
        InitBoostrapRunning = true;
        
        IsInitializationDone = false;

        if (_saveGameOverriden) {
            RestartGame();
            return;
        }
            
        if (currentInitBoostrapState == GameFsmInitBoostrap.None) {
            JustOpened = true;
        }

        if (_userIsAllowedToPlay) {
            if (currentInitBoostrapState != GameFsmInitBoostrap.Finished) {
                // The step advances before the switch, so the state that was set earlier is the
                // one just completed and this call enters the next one. That is why
                // PartialInitBoostrap sets the state one step behind where it wants to resume.
                currentInitBoostrapState++;
            }
        } else {
			// A user who may not play stops the sequence here and stays flagged as running. A
			// forbidden or banned state is written locally first so it is still there on the next
			// launch.
			if (userSaveGame.updateInfo.playForbidden || userSaveGame.banInfo != null) { 
				SaveGameManager.Instance.ForceLocalSave();
			}

            return;
        }

        switch (currentInitBoostrapState) {
            case GameFsmInitBoostrap.AndroidRequestPermission:
                fsm.ChangeState(androidAskForPermissionsState);
                break;
            case GameFsmInitBoostrap.LocalInit:
                fsm.ChangeState(localInitState);
                break;
            case GameFsmInitBoostrap.ConfigureGameGraphics:
                fsm.ChangeState(graphicsConfigurationState);
                break;
            case GameFsmInitBoostrap.OnlineInit:
                fsm.ChangeState(onlineInitState);
                break;
            case GameFsmInitBoostrap.CheckCanPlay:
                // During maintenance the stored game version is left unchanged.
                if (!GFFOnlineManager.PerformingMaintenance) {
                    gameData.UpdateGameVersion();
                    userSaveGame.GetUserInfo().UpdateGameVersion();
                }

                fsm.ChangeState(checkCanPlayState);
                break;
            case GameFsmInitBoostrap.DownloadContent:
                fsm.ChangeState(downloadContentState);
                break;
            case GameFsmInitBoostrap.FinalInitCallBeforePlaying:
                fsm.ChangeState(finalInitGameState);
                break;
            case GameFsmInitBoostrap.Finished:
                Instance.InitCount++;
                if (OnInitializationFinished != null)
                    OnInitializationFinished();
                
                IsInitializationDone = true;

                if (!IsTutorialActive())
                    saveGameManager.ToggleSaving(true);
                
                // The game state is chosen one frame later, after the initialization-finished
                // handlers have run. The running flag is cleared only after that choice, so a
                // restart requested in between is ignored.
                StartCoroutine(DelayedChoosePropperGameState(() => {
                    InitBoostrapRunning = false;
                    JustOpened = false;

                    // An overwrite from the cloud sets RequireSaveAfterInit, so the restored data
                    // is saved and uploaded once the game state is known. This is skipped during
                    // maintenance.
                    if (!GFFOnlineManager.PerformingMaintenance && RequireSaveAfterInit) {
                        SaveGameManager.Instance.SaveGameAndUpload("InitializationFinished");
                        return;
                    }
                }));

                break;
            default:
                break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SkipInitializationWhenReturningFromBackground(float _maxSecondsInBackground) {
        // The skip window is only recorded while no initialization is running. Example: passing 30
        // lets a return within 30 seconds of now skip initialization.
        if (!InitBoostrapRunning)
            dateTimeToSkipInitialization = TimeManager.Instance.GetUTCNow().AddSeconds(_maxSecondsInBackground);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ToggleSkipInitializationWhenReturningFromBackground(bool _toggle = false)
    {
        skipInitializationAfterBackground = _toggle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator DelayedChoosePropperGameState(Action _callback) {
        yield return null;
        ChoosePropperGameState(_callback, SceneManager.GetActiveScene().name);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
	private bool LastEnteredStateIsEqualTo(FSM.FSMState _fsmState)
	{
		return _fsmState == lastEnteredState;
	}


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ChoosePropperGameState(Action _callback, string _sceneName) {
        switch (_sceneName) {
            case "Empty":
                SceneLoader.ForceCanLoad();
                GoToCityScene();
                break;
            case "Splash":
                SceneLoader.ForceCanLoad();
                // On a first run with the tutorial enabled, the first combat comes before the
                // city.
                if (FirstExecution && enableTutorial) {
                    GoToFirstCombat();
                } else {
                    StartCoroutine(DelayedGoToCityScene());
                }

                break;
            case "City":
                fsm.ChangeState(cityState);
                break;
            case "WorldMap": 
                fsm.ChangeState(mapState);
                break;
            case "ClanWarsMap":
                fsm.ChangeState(clanWarsState);
                break;
            case "Battle_Arena_1":
            case "Battle_Arena_Frost":
            case "Battle_Arena_Coliseum":
            case "Battle_Arena_Volcano":
            case "Battle_Arena_Paramo":
            case "Battle_Arena_Desert":
            case "Battle_Arena_Jungle":
            case "Battle_Arena_Grass":
            case "Battle_Arena_Zeus_Hand":
            case "Battle Arena Dev":
                fsm.ChangeState(combatState);
                break;
            case "DeveloperScene":
                fsm.ChangeState(developerSceneState);
                break;
            default:
                if (OnUnhandledSceneLoaded != null)
                    OnUnhandledSceneLoaded(userSaveGame.user);
                break;
        }

        _callback?.Invoke();
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
    public void DoMaintenance(string _userId = null) {
        // Maintenance runs its own online login state and passes the user id, which may be null,
        // under USER_ID.
        fsm.ChangeState(onlineInitForMaintenanceState, new Hashtable { { "USER_ID", _userId } });
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LoadLocalization(string language = null) {
        // A null language falls back to the language stored in the save.
        string _language = language ?? userSaveGame.language;
        LocalizationManager.getInstance().LoadLanguageV2(_language);
    }
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LoadLocalizationForAndroid(TextAsset textAsset, string language = null) {
        string _language = language ?? userSaveGame.language;
        LocalizationManager.getInstance().MergeLocalizationEntries(textAsset, _language);
    }
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsVersionGreater(string _version1, string _version2) {
        DoNewVersionOperations doNewVersionOperations = GetComponent<DoNewVersionOperations>();
        return doNewVersionOperations.IsVersionGreater(_version1, _version2);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void IncreaseInitializationStep(bool _reset = false)
    {
        if (_reset) {
            initializationStep = 0;
        } else {
            initializationStep++;
        }

        // Example: at step 3 with MAX_INITIALIZATION_STEPS of 6, listeners receive 0.5. Steps
        // beyond the maximum give values above 1.
        float _percentage = (float)initializationStep / MAX_INITIALIZATION_STEPS;

        if (OnInitializationProgressChange != null)
            OnInitializationProgressChange(_percentage);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsTutorialActive()
    {
        return (currentStateTutorial != null && currentStateTutorial.IsActive() && currentStateTutorial.IsSomeTutorialActive());
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool ThereIsSpaceAvailable()
    {
        ulong _freeSpaceInMB = PlatformUtilsManager.GetFileSystemFreeSpace();
        bool _thereIsSpaceAvailable = true;

        if (_freeSpaceInMB < MIN_DISK_SPACE) {
			_thereIsSpaceAvailable = false;
		}
		return _thereIsSpaceAvailable;
	}
	
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OpenBanWindow(string reasonKey, string typeKey, TimeSpan remaining) {
        string title = RebornLocalization.Get("BAN_TITLE");
        string message = RebornLocalization.Get("BAN_MSG");
        string time;
        // Days come from the total span, while hours and minutes are the remainders within the
        // day. Example: 1 day 5 h 7 min gives "1", "5" and "7".
        string days = Math.Floor(remaining.TotalDays).ToString();
        string hours = Math.Floor((double)remaining.Hours).ToString();
        string minutes = Math.Floor((double)remaining.Minutes).ToString();

        // An undefined ban type shows a message without any time.
        if (typeKey == BanType.BAN_TYPE_UNDEFINED.ToString()) {
            time = RebornLocalization.Get("BAN_BODY_NO_TIME");
        } else {
            time = RebornLocalization.Get("BAN_BODY", new string[3] { days, hours, minutes });
        }

        prefabs.banWindow.Open(title, message, time);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GameStates ActualGameStateBasedOnCurrentScene() {
        GameStates _result = GameStates.None;

        do {
            // The scene name is cached. It is read from the active scene only when the cache is
            // empty.
            if (string.IsNullOrEmpty(currentSceneName)) {
                currentSceneName = string.Copy(SceneManager.GetActiveScene().name);
            }

            // The checks run in order on substrings, so a name containing both "Battle" and "City"
            // counts as Combat. A name that matches none gives None.
            if (currentSceneName.Contains("Battle")) {
                _result = GameStates.Combat;
            } else if (currentSceneName.Contains("City")) {
                _result = GameStates.City;
            } else if (currentSceneName.Contains("WorldMap")) {
                _result = GameStates.WorldMap;
            } else if (currentSceneName.Contains("ClanWarsMap")) {
                _result = GameStates.ClanWars;
            }

        } while (false);

        return _result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LoginWithFacebook(Action<bool> _loginFinishedCallback = null) {
        FacebookLogin.Instance.LogIn((ILoginResult _loginResult) => {
            UnityEngine.Debug.LogWarning($"ERROR ON FB_LOGIN: {_loginResult.Error}");
            if (_loginFinishedCallback != null)
                _loginFinishedCallback(string.IsNullOrEmpty(_loginResult.Error));
        });
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DisconnectFromFacebook(bool silent = false) {
        FB.LogOut();
        // Auto login is turned off so the next initialization does not sign the user back in.
        userSaveGame.autoLoginFacebook = false;

        // A non-silent logout restarts initialization. The restart is ignored if one is already
        // running.
        if (!silent)
            PartialInitBoostrap("Facebook LogOut");
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DoOverwrite(UserInfo _onlineUserInfo, GameData _onlineGameData, OnlineTaskManagerData _onlineTaskManagerData = null) {
        gameData = LocalSaveGame<GameData>.OverwriteData(_onlineGameData);
        userSaveGame.GetUserInfo().Initialize(_onlineUserInfo);

        if (_onlineTaskManagerData != null)
            TaskSaveGame = _onlineTaskManagerData;

        // This makes the Finished step save and upload the overwritten data.
        RequireSaveAfterInit = true;

        GFFResourcesManager.Instance.OverwriteResources(gameData);
        OrbManager.Instance.OverwriteResources(gameData);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ShowOtherAccountData(Action<SocialDataLoadResult, UserInfo, GameData, OnlineTaskManagerData> _checkCompleted) {
        LoadUserInfoBootstrap((UserInfo _loadedUserInfo, bool _userIdIsValid) => {
            netUserInfo = _loadedUserInfo;

            if (_loadedUserInfo == null) {
                _checkCompleted(SocialDataLoadResult.Failed, null, null, null);
                return;
            }

            // There is no cloud save for the last upload id, so the account counts as an empty
            // initial slot rather than a failure.
            if (_loadedUserInfo.RebornCloudGameSaveFileId == null || !_loadedUserInfo.RebornCloudGameSaveFileId.ContainsKey(_loadedUserInfo.lastUploadId)) {
                _checkCompleted(SocialDataLoadResult.InitialSlot, null, null, null);
                return;
            }

            LoadOnlineDataBootstrap((GameData _onlineGameData, OnlineTaskManagerData _onlineTaskManagerData, bool _forceOnlineDataByName) => {
                if (_onlineGameData == null) {
                    _checkCompleted(SocialDataLoadResult.Failed, null, null, null);
                    return;
                }

                _checkCompleted(SocialDataLoadResult.Success, netUserInfo, _onlineGameData, _onlineTaskManagerData);
            }, 0, true);
        }, 0);
    }


	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OverwriteLocalWithOnlineDataCheck(Action<bool, UserInfo, GameData, OnlineTaskManagerData> _checkCompleted) {
        LoadUserInfoBootstrap((UserInfo _onlineUserInfo, bool _idIsCorrect) => {
            if (_onlineUserInfo == null) {
                _checkCompleted(false, null, null, null);
                return;
            }
            
            // A cloud save replaces local data only when every online upload id is already known
            // locally and there is exactly one of them.
            List<string> _localUserInfo = userSaveGame.user.RebornCloudGameSaveFileId.Keys.ToList();
            List<string> _onlineUserInfoIds = _onlineUserInfo.RebornCloudGameSaveFileId.Keys.ToList();

            bool allIdsAreContained = true;
            for (int i = 0; i < _onlineUserInfoIds.Count() && allIdsAreContained; i++) {
                allIdsAreContained &= _localUserInfo.Contains(_onlineUserInfoIds[i]);
                if (!allIdsAreContained) {
                    DebugManager.Log($"### id {_onlineUserInfoIds[i]} is missing locally");
                }
            }

            DebugManager.Log($"### allIdsAreContained: {allIdsAreContained}");
            bool singleConnection = allIdsAreContained && _onlineUserInfo.RebornCloudGameSaveFileId.Keys.Count() == 1;
            DebugManager.Log($"### singleConnection: {singleConnection} ({_onlineUserInfo.RebornCloudGameSaveFileId.Keys.Count()} == 1)");

            // The account counts as already restored when login is requested without Game Center
            // auto login. In that case online data is not offered.
            bool isAlreadyRestored = !userSaveGame.GetUserInfo().autoLoginGameCenter && userSaveGame.GetUserInfo().doLogIn;
            DebugManager.Log($"### isAlreadyRestored: {isAlreadyRestored} ({userSaveGame.GetUserInfo().autoLoginGameCenter} && {userSaveGame.GetUserInfo().doLogIn}");

            if (singleConnection && !isAlreadyRestored) {
                LoadOnlineDataBootstrap((GameData _onlineGameData, OnlineTaskManagerData _onlineTaskManagerData, bool _forceOnlineDataByName) => {
                    if (_onlineGameData == null) {
                        _checkCompleted(false, null, null, null);
                        return;
                    }


                    bool _onlineUserInfoIsNewer = false;
                    // Save ids are compared first. When they are equal, newer game data wins.
                    // Failing that, newer task data wins only if online XP is at least the local
                    // XP. On a tie local data is kept.
                    switch (_onlineUserInfo.lastSaveGameId.CompareTo(userSaveGame.GetUserInfo().lastSaveGameId)) {
                        case 1:
                            _onlineUserInfoIsNewer = true;
                            DebugManager.Log($"### {_onlineUserInfo.lastSaveGameId}, {userSaveGame.GetUserInfo().lastSaveGameId}");
                            break;
                        case 0:
                            bool _gameDataIsNewer = _onlineGameData.lastUpdateDateTime > gameData.lastUpdateDateTime;
                            if (_gameDataIsNewer) {
                                DebugManager.Log($"### {_onlineGameData.lastUpdateDateTime}, {gameData.lastUpdateDateTime}");
                                _onlineUserInfoIsNewer = true;
                                break;
                            }

                            bool _onlineCombatSaveGameIsNewer = (_onlineTaskManagerData.lastUpdateDateTime > TaskSaveGame.lastUpdateDateTime);
                            if (_onlineCombatSaveGameIsNewer && _onlineUserInfo.GetXp() >= userSaveGame.GetUserInfo().GetXp()) {
                                DebugManager.Log($"### {_onlineTaskManagerData.lastUpdateDateTime}, {TaskSaveGame.lastUpdateDateTime} .. {_onlineUserInfo.xp}, {userSaveGame.GetUserInfo().xp}");
                                _onlineUserInfoIsNewer = true;
                                break;
                            }

                            break;
                        case -1:
                        default:
                            _onlineUserInfoIsNewer = false;
                            DebugManager.Log($"### {_onlineUserInfo.lastSaveGameId}, {userSaveGame.GetUserInfo().lastSaveGameId}");
                            break;
                    }

                    if (!_onlineUserInfoIsNewer) {
                        _checkCompleted(false, null, null, null);
                        return;
                    }

                    _checkCompleted(true, _onlineUserInfo, _onlineGameData, _onlineTaskManagerData);

                }, 0, false);
            } else {
                _checkCompleted(false, null, null, null);
            }
        }, 0);
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LoadUserInfoBootstrap(Action<UserInfo, bool> _onFinished, int _retries) {
        loadUserInfoCoroutine = StartCoroutine(LoadUserInfoBootstrapCoroutine(_onFinished, _retries));
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LoadOnlineDataBootstrap(Action<GameData, OnlineTaskManagerData, bool> _onFinished, int _retries, bool _forceOnlineDataByName) {
        loadAllCoroutine = StartCoroutine(LoadOnlineDataBootstrapCoroutine(_onFinished, _retries, _forceOnlineDataByName));
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	private IEnumerator LoadUserInfoBootstrapCoroutine(Action<UserInfo, bool> _onFinished, int _retries) {
        bool _idIsCorrect = false;

        // Gives up after three attempts, numbered 0 to 2, or when this user has no upload to load, and reports null.
        if (_retries >= MAX_LOAD_RETRIES || !userSaveGame.user.RebornCloudGameSaveFileId.ContainsKey(userSaveGame.user.lastUploadId ?? "")) {
            if (_onFinished != null)
                _onFinished(null, _idIsCorrect);

            yield break;
        }

        GSRequestData _gsRequestData = new GSRequestData()
            .AddString("KEY", userSaveGame.user.RebornCloudGameSaveFileId[userSaveGame.user.lastUploadId])
            .AddString("USER_ID_COLUMN", UserInfo.NAME)
            .AddString("COMMAND", "LOAD_WITH_KEY")
            .AddString("USER_ID", GFFOnlineManager.Instance.m_CurrentLoggedPlayer.id);

        yield return StartCoroutine(saveGameManager.ProceedToOnlineSave(_gsRequestData));


        // A load is accepted only when the returned user id matches the local user. Any other
        // result counts as a failed attempt and is retried.
        if (saveGameManager.LoadedUserInfo.isValid)
            _idIsCorrect = saveGameManager.LoadedUserInfo.GetUserId(false) == userSaveGame.GetUserInfo().GetUserId(false);

        if (_idIsCorrect) {
            if (_onFinished != null)
                _onFinished(saveGameManager.LoadedUserInfo, _idIsCorrect);
        } else {
            StartCoroutine(LoadUserInfoBootstrapCoroutine(_onFinished, ++_retries));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LoadGameDataBootstrap(string _uploadId, Action<GameData, bool> _onFinished) {
        saveGameManager.DownloadByUploadId(_uploadId, (GameData _downloadedGameData, bool _savedOnDeviceID) => {
            _onFinished(_downloadedGameData, _savedOnDeviceID);
        });
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator LoadOnlineDataBootstrapCoroutine(Action<GameData, OnlineTaskManagerData, bool> _onFinished, int _retries, bool _forceOnlineDataByName) {
        if (_retries >= MAX_LOAD_RETRIES) {
            if (_onFinished != null)
                _onFinished(null, null, false);

            yield break;
        }
        
        string _onlineDataString = string.Empty;

        // Data is loaded by object name when that is forced or no user info has been loaded.
        // Otherwise it is loaded with the key of the last upload.
        bool doDownloadResources = _forceOnlineDataByName || netUserInfo == null;
        if (doDownloadResources) {
            yield return saveGameManager.ProceedToOnlineSave(new GSRequestData()
                .AddString("OBJECT_NAME", GameData.NAME)
                .AddString("USER_ID_COLUMN", UserInfo.NAME)
                .AddString("COMMAND", "LOAD")
            );
            
        } else {
            GSRequestData _gsRequestData = new GSRequestData()
                .AddString("KEY", netUserInfo.RebornCloudGameSaveFileId[netUserInfo.lastUploadId])
                .AddString("USER_ID_COLUMN", UserInfo.NAME)
                .AddString("COMMAND", "LOAD_WITH_KEY")
                .AddString("USER_ID", GFFOnlineManager.Instance.m_CurrentLoggedPlayer.id);

            yield return StartCoroutine(saveGameManager.ProceedToOnlineSave(_gsRequestData));
        }

        _onlineDataString = saveGameManager.LoadedOnlineData;

        // Both the game data and the raw task string are needed, otherwise the load is retried. If
        // task deserialization fails, only the error is logged and a partly filled task object is
        // still returned.
        if (saveGameManager.LoadedGameData != null && !string.IsNullOrEmpty(_onlineDataString)) {
            Reborn.TaskManaging.TaskManagerData<TaskTypes> _taskDataObtained = JsonUtility.FromJson<Reborn.TaskManaging.TaskManagerData<TaskTypes>>(_onlineDataString);
            OnlineTaskManagerData _onlineTaskManagerData = new OnlineTaskManagerData();
            try {
                _onlineTaskManagerData.Deserialize(_taskDataObtained);
            } catch (Exception _ex) {
                GFFManagerManager.Debug_LogError(_ex.Message);
            }

            if (_onFinished != null)
                _onFinished(saveGameManager.LoadedGameData, _onlineTaskManagerData, _forceOnlineDataByName);
        }
        else {
            StartCoroutine(LoadOnlineDataBootstrapCoroutine(_onFinished, ++_retries, _forceOnlineDataByName));
        }
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SaveAndUploadMultiplayerEventData(MatchSnapshot _matchSnapshot, Action<bool> _onCompleted) {
        MultiplayerEvent multiplayerEvent = _matchSnapshot.LoadBaseMatch<MultiplayerEvent>();

        MultiplayerEventData newMultiplayerEventData = MultiplayerEventData.NewFromMatchSnapshot(_matchSnapshot);
        if (newMultiplayerEventData == null) {
            _onCompleted(false);
            return;
        }

        MultiplayerEventData oldEventData = gameData.SearchMultiplayerEvent(newMultiplayerEventData.eventId);
        // The previous event entry is looked up before the update, so the missions below can tell
        // which ones are new.
        gameData.UpdateOrCreateMultiplayerEvent(newMultiplayerEventData);

        UserInfo userInfo = userSaveGame.GetUserInfo();
        userInfo.CreateMultiplayerEventIfNeeded(newMultiplayerEventData);

        GFFOnlineManager.Instance.GetServerTime((DateTime? _dateTime) => {
            DateTime? eventStartDate = multiplayerEvent.GetStartDate();
            // Nothing is uploaded before the event starts, and the completion callback reports
            // false in that case. When no server time (or no start date) is known, the upload goes ahead.
            if (_dateTime.HasValue && eventStartDate.HasValue && _dateTime.Value < eventStartDate.Value) {
                _onCompleted(false);
                return;
            }

            GFFLogHelper.Log($"Saving Event to Multiplayer Engine => {newMultiplayerEventData.eventId}");
            // The team sent is the event's defence from now on, for this season.
            newMultiplayerEventData.RefreshDate(_dateTime ?? DateTime.UtcNow);
            newMultiplayerEventData.RefreshSeasonIndex(multiplayerEvent.GetCurrentSeasonConfigIndex(userInfo, _dateTime ?? DateTime.UtcNow));

#if MULTIPLAYER_EVENT_MISSIONS // another program's event missions and rankings: nothing in the project has them
            foreach (GfMissionData _missionInfo in newMultiplayerEventData.missionsInfo) {
                bool isNewMission = (oldEventData == null) || oldEventData.SearchMission(_missionInfo.id) == null;
                if ((!multiplayerEvent.CheckIfMissionIsValid(newMultiplayerEventData, _missionInfo) || !userInfo.IsUserEligibleEvent(newMultiplayerEventData)) && isNewMission)
                    continue;
            }

            MultiplayerEvent.SetRankingForMultiplayerEventData(newMultiplayerEventData);
#endif
            GFFOnlineManager.Instance.UploadFormattedData(MPEDataPairFormat.milliseconds);

            _onCompleted(true);
        });
    }

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void GetPlayerPosition(Action<bool, Vector2> _Callback) {
        this.StartCoroutine(GetGeoPlayerPosition(_Callback));
    }
}
