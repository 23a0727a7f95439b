using GameSparks.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GFFOnlineManager : MonoBehaviour
{
    bool initialized = false;

    public bool Initialized
    {
        get
        {
            return this.initialized;
        }
        set
        {
            this.initialized = value;
        }
    }

    public static bool PerformingMaintenance { get; set; }

    public static bool MaintenanceWriteEnabled { get; set; }
    
    public string UserMaintenanceID { get; set; }

    public DateTime LastSeenMaintenance { get; set; }


    public GameSparks.Api.Responses.LogEventResponse ResponseOK
    {
        get
        {
            return GameSparksManager.logEventOkResponse;
        }
    }

    public bool InternetAvailable
    {
        get
        {
            return internetConnectionChecker.InternetAvailable;
        }
    }

    public bool LinkedAccount
    {
        get
        {
            string primalId = PrimalUniqueDeviceIdentifier;
            return primalId != Instance.UniqueIdentifier && primalId != null;
        }
    }

    string PrimalUniqueDeviceIdentifier
    {
        get
        {
            string uniqueIdentifier = Social.localUser.authenticated ? Social.localUser.id : null;
            return uniqueIdentifier;
        }
    }

    public bool IsReady()
    {
        bool hasInternetAccess = InternetAvailable;
        bool hasOnlineService = onlineManagerImpl.IsLogged && onlineManagerImpl.IsAvailable;

        bool isReady = hasInternetAccess && hasOnlineService;
        return isReady;
    }

    public bool IsAvailable()
    {
        bool bServerAvailable = onlineManagerImpl.IsAvailable;

        return bServerAvailable;
    }

    public bool OnlineActivated
    {
        get
        {
            return onlineActivated;
        }
        set
        {
            onlineActivated = value;
        }
    }

    public string UniqueIdentifier
    {
        get
        {
            string uniqueIdentifier = null;

            if (GameFSM.gameData.HasUniqueId())
            {
                uniqueIdentifier = GameFSM.gameData.GetUniqueDeviceId();
            }
            else
            {
                uniqueIdentifier = Social.localUser.authenticated ? Social.localUser.id : null;

                if (uniqueIdentifier != null && !PerformingMaintenance)
                {
                    GameFSM.gameData.SetNewUniqueDeviceId(uniqueIdentifier);
                }
            }

            return uniqueIdentifier;
        }
    }

    public string UniquePwd
    {
        get
        {
            return UniqueIdentifier + GameFSM.Instance.gamePWD;
        }
    }

    public static GFFOnlineManager Instance
    {
        get
        {
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;

        internetConnectionChecker = base.gameObject.GetComponent<InternetConnectionChecker>();
        onlineManagerImpl = base.gameObject.GetComponent<GameSparksManager>();

        List<string> scensCanBeInLiveServer = this.scensCanBeInLiveServer;
        var activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        bool isLiveBuild = scensCanBeInLiveServer.Contains(activeScene.name);
        if (!isLiveBuild)
        {
            if (!PerformingMaintenance && DeveloperMenu.DeveloperMenuEnabled)
            {
                GameSparksSettings.PreviewBuild = true;
            }

            if (Application.isEditor && !PerformingMaintenance)
            {
                GameSparksSettings.PreviewBuild = true;
            }
        }
        InternetConnectionChecker.OnInternetConnectionFound += this.OnConnectionFound;
        InternetConnectionChecker.OnInternetConnectionLost += this.OnConnectionLost;
        GameSparks.Api.Messages.SessionTerminatedMessage.Listener += this.SessionTerminatedListener;

        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("message", "Couldn 't connect to Game Center");

        GameSparks.Core.GSData eventAttribute1Data = new GameSparks.Core.GSData(dictionary);
        Dictionary<string, object> eventAttribute2Data = new Dictionary<string, object>();

        eventAttribute2Data.Add("error", eventAttribute1Data);
        global::GameSparks.Core.GSData gSData = new global::GameSparks.Core.GSData(eventAttribute2Data);
        uploadedResponseError = new GameSparks.Api.Responses.GetUploadedResponse(gSData);
    }

    void OnDisable()
    {

        GameSparksManager.OnAvailable -= OnAvailableResponse;
        GameSparksManager.OnAuthenticated -= OnAuthenticateResponse;

        InternetConnectionChecker.OnInternetConnectionFound -= this.OnConnectionFound;
        InternetConnectionChecker.OnInternetConnectionLost -= this.OnConnectionLost;
        GameSparks.Api.Messages.SessionTerminatedMessage.Listener -= this.SessionTerminatedListener;
    }

    void OnDestroy()
    {
        instance = null;
        OnAuthenticated = null;
        OnAvailable = null;
    }

    void OnApplicationQuit()
    {

    }

    public void Init(Action<bool> _onInitialized = null)
    {
        if (OnlineActivated)
        {
            if (internetConnectionChecker.InternetAvailable)
            {
                InitWhenConnection(_onInitialized);
            }
        }
        else
        {
            if (_onInitialized != null)
            {
                _onInitialized(false);
            }
        }
    }

    void InitWhenConnection(Action<bool> _onInitialized)
    {
        GameSparksManager.OnAuthenticated -= OnAuthenticateResponse;
        GameSparksManager.OnAvailable -= OnAvailableResponse;
        GameSparksManager.OnAuthenticated += OnAuthenticateResponse;
        GameSparksManager.OnAvailable += OnAvailableResponse;

        onlineManagerImpl.Init();
        initialized = true;

        if (onlineManagerImpl.IsAvailable)
        {
            if (_onInitialized != null)
            {
                _onInitialized(true);
            }
        }
        else
        {
            GameSparksManager.AvailableHandler onAvailableDelegate = null;
            Coroutine handleTimeout = base.StartCoroutine(HandleTimeout(delegate (bool _timeoutResult)
            {
                GameSparksManager.OnAvailable -= onAvailableDelegate;
                if (_onInitialized != null)
                {
                    _onInitialized(_timeoutResult);
                }
            }, GS_TIMEOUT));
            onAvailableDelegate = delegate (bool _isAvailable)
            {
                GameSparksManager.OnAvailable -= onAvailableDelegate;
                StopCoroutine(handleTimeout);
                if (_onInitialized != null)
                {
                    _onInitialized(_isAvailable);
                }
            };
            GameSparksManager.OnAvailable += onAvailableDelegate;
        }
    }

    System.Collections.IEnumerator HandleTimeout(Action<bool> _onInitialized, float _time)
    {
        yield return new WaitForSeconds(_time);
        if (!onlineManagerImpl.IsAvailable)
        {
            _onInitialized(false);
        }
    }

    #region EVENTS

    public static event InternetConnectionChecker.InternetConnectionFound OnInternetConnectionFound;

    public static event InternetConnectionChecker.InternetConnectionLost OnInternetConnectionLost;

    public static event GameSparksManager.Authenticated OnAuthenticated;

    public static event GameSparksManager.AvailableHandler OnAvailable;

    public LoginTypeEnum LoginType
    {
        get
        {
            return loginType;
        }
    }

    private void OnAuthenticateResponse(string _userId)
    {
        if (OnAuthenticated != null)
        {
            OnAuthenticated(_userId);
        }
    }

    private void OnAvailableResponse(bool _available)
    {
        if (OnAvailable != null)
        {
            OnAvailable(_available);
        }
    }

    /// <summary>
    /// When the device connects to secondary device, the login
    /// of the first device is revoked. This is the callback for those cases.
    /// </summary>
    public void SessionTerminatedListener(GameSparks.Api.Messages.SessionTerminatedMessage message)
    {
        if (GameFSM.userSaveGame.GetUserInfo().IsUnderMaintenance() && !PerformingMaintenance)
        {
            return;
        }

        OpenConcurrentLoginConflictWindow();
    }

    #endregion //EVENTS

    #region CHECKERS
    #endregion //CHECKERS  

    public void OpenCloudDataCheckWindow(UserInfo _userInfo, Action<bool> _callback)
    {
        conflictWindow.Open(_callback, _userInfo);
    }

    public void OpenSocialDataCheckWindow(UserInfo _onlineUserInfo, Action<bool> _callback)
    {
        socialConflictWindow.Open(_callback, _onlineUserInfo);
    }

    public void OpenConcurrentLoginConflictWindow()
    {
        SaveGameManager.Instance.Deactivate();
        concurrentLoginConflictWindow.Open(null, "SERVER_CONNECTION_LOST_TITLE", "SERVER_CONNECTION_LOST_BODY", true);
    }


    #region EXTERNAL_SERVICES_USE

    /// <summary>
    /// If your account is already registered with the provided username, the response will be: REGISTRATION_FAILED. 
    /// The response’s NewPlayer property (new in Unity when specifying the new profile) will be true if this account 
    /// was newly registered. In all other cases there should be a null sessionTicket and a REGISTRATION_FAILED as 
    /// the error code, with additional details in the body of the message. If you received a valid session ticket 
    /// from the response, you can treat the registration as successful.
    /// </summary>
    /// <param name="username">UserName</param>
    /// <param name="password">Password</param>
    public void Register(string username, string password, Action<GameSparks.Api.Responses.RegistrationResponse> _OnRegistrationResponse)
    {
        if (!InternetAvailable)
        {
            if (_OnRegistrationResponse != null)
                _OnRegistrationResponse(onlineManagerImpl.registrationErrorResponse);
            return;
        }

        Dictionary<string, object> eventAttribute = new Dictionary<string, object>() { };

        GameSparks.Core.GSRequestData scriptData = new GameSparks.Core.GSRequestData(eventAttribute);

        onlineManagerImpl.Register(username, username, password, scriptData, _OnRegistrationResponse);
    }

    public void AuthenticateWithFacebook(OnAuthenticatedDelegated _OnAuthenticated)
    {
        string oldId = null;

        if (GameFSM.userSaveGame != null && GameFSM.userSaveGame.GetUserInfo() != null)
        {
            oldId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
        }

        GameSparksFacebookLogin(delegate (GameSparks.Api.Responses.ServerTimedAuthenticationResponse gsFacebookResponse)
        {
            bool hasBecomeUnrecognized;
            bool forceDataCheck = false, maintenanceValue = false, banned = false;

            if (gsFacebookResponse.HasErrors)
            {
                GameFSM.userSaveGame.autoLoginFacebook = false;

                if (_OnAuthenticated != null)
                {
                    _OnAuthenticated(false, false, false, null, false, false, false);
                }
                return;
            }

            if (_OnAuthenticated != null)
            {
                hasBecomeUnrecognized = !string.IsNullOrEmpty(oldId) && oldId != gsFacebookResponse.UserId;

                if (gsFacebookResponse.ScriptData.ContainsKey("forceDataCheck"))
                {
                    forceDataCheck = (bool)gsFacebookResponse.ScriptData.GetBoolean("forceDataCheck");
                }

                if (gsFacebookResponse.ScriptData.ContainsKey("maintenance"))
                {
                    maintenanceValue = gsFacebookResponse.ScriptData.GetBoolean("maintenance") == true;
                }
                if (gsFacebookResponse.ScriptData.ContainsKey("banned"))
                {
                    banned = gsFacebookResponse.ScriptData.GetBoolean("banned") == true;
                }

                onlineManagerImpl.ReadUpdateInfoFromGSData(gsFacebookResponse.ScriptData);

                GetLiveDataFromServer(gsFacebookResponse.ScriptData);

                CheckBanState(banned);
                _OnAuthenticated(true, hasBecomeUnrecognized, gsFacebookResponse.NewPlayer != null && (bool)gsFacebookResponse.NewPlayer, gsFacebookResponse.UserId, forceDataCheck, maintenanceValue, banned);
            }
        });
    }

    void CheckBanState(bool banned)
    {
        if (!banned)
        {
            if(GameFSM.userSaveGame.banInfo != null)
            {
                if (GameFSM.userSaveGame.banInfo.banned)
                {
                    GameFSM.userSaveGame.banInfo.banned = false;
                    GameFSM.userSaveGame.GetUserInfo().banned = false;
                }
            }
        }
        
    }

    public void GameSparksFacebookLogin(Action<GameSparks.Api.Responses.ServerTimedAuthenticationResponse> _OnCompleted)
    {
        if (!InternetAvailable)
        {
            if (_OnCompleted != null)
            {
                _OnCompleted(onlineManagerImpl.authenticateErrorResponse);
            }
            return;
        }

        onlineManagerImpl.GameSparksFacebookLogin(delegate (GameSparks.Api.Responses.ServerTimedAuthenticationResponse authenticationReponse)
        {
            if (!authenticationReponse.HasErrors)
            {
                loginType = LoginTypeEnum.Facebook;
            }

            if (_OnCompleted != null)
            {
                _OnCompleted(authenticationReponse);
            }
        });
    }

    public void SocialDisconnect(Action<bool> _actionEnded = null)
    {
        if (!InternetAvailable)
        {
            return;
        }
        onlineManagerImpl.GameSparksFacebookDisconnect(delegate (GameSparks.Api.Responses.SocialDisconnectResponse _disconnectResponse)
        {
            if (_actionEnded != null)
            {
                _actionEnded(_disconnectResponse.HasErrors);
            }
        });
    }

    /// <summary>
    /// AuthenticateWithDevice is a convenient alternative to AuthenticateWithUsernamePassword in the 
    /// case of an anonymous/unsubscribed player scenario. AuthenticateWithDevice will automatically generate be 
    /// able to generate a device ID from the player's device and provides a shortcut from building a special username/password.
    /// </summary>
    public void AuthenticateWithDevice(OnAuthenticatedDelegated _OnAuthenticated, string fakeDeviceID = null)
    {
        if (!InternetAvailable)
        {
            if (_OnAuthenticated != null)
            {
                _OnAuthenticated(false, false, false, null, false, false, false);
            }
            return;
        }

        string oldId = null;
        string deviceID = !string.IsNullOrEmpty(fakeDeviceID) ? fakeDeviceID : UniqueIdentifier;
        string password = !string.IsNullOrEmpty(fakeDeviceID) ? fakeDeviceID + GameFSM.Instance.gamePWD : UniquePwd;
        
        if (GameFSM.userSaveGame != null && GameFSM.userSaveGame.GetUserInfo() != null)
        {
            oldId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
        }

        AuthenticateWithUsernamePassword(deviceID, password, delegate (GameSparks.Api.Responses.ServerTimedAuthenticationResponse authenticationResponse)
        {
            if (authenticationResponse.HasErrors
                && authenticationResponse.Errors.ContainsKey("DETAILS")
                && authenticationResponse.Errors.GetString("DETAILS") == "UNRECOGNISED")
            {
                Register(deviceID, password, delegate (GameSparks.Api.Responses.RegistrationResponse registrationResponse)
                {
                    if (registrationResponse.HasErrors)
                    {
                        if (_OnAuthenticated != null)
                        {
                            _OnAuthenticated(false, false, false, null, false, false, false);
                        }
                        return;
                    }

                    loginType = LoginTypeEnum.UserPass;

                    bool hasBecomeUnrecognized = !string.IsNullOrEmpty(oldId) && oldId != registrationResponse.UserId;

                    bool forceDataCheck = false, maintenanceValue = false, banned = false;

                    if (registrationResponse.ScriptData.ContainsKey("forceDataCheck"))
                    {
                        forceDataCheck = (bool)registrationResponse.ScriptData.GetBoolean("forceDataCheck");
                    }

                    if (registrationResponse.ScriptData.ContainsKey("maintenance"))
                    {
                        maintenanceValue = registrationResponse.ScriptData.GetBoolean("maintenance") == true;
                    }


                    if (registrationResponse.ScriptData.ContainsKey("banned"))
                    {
                        banned = registrationResponse.ScriptData.GetBoolean("banned") == true;
                    }


                    CheckBanState(banned);
                    onlineManagerImpl.ReadUpdateInfoFromGSData(registrationResponse.ScriptData);


                    GetLiveDataFromServer(registrationResponse.ScriptData);
                    if (_OnAuthenticated != null)
                    {
                        _OnAuthenticated(true, hasBecomeUnrecognized, true, registrationResponse.UserId, forceDataCheck, maintenanceValue, banned);
                    }
                });
            }
            else
            {
                if (!authenticationResponse.HasErrors)
                {
                    loginType = LoginTypeEnum.UserPass;

                    bool hasBecomeUnrecognized = !string.IsNullOrEmpty(oldId) && oldId != authenticationResponse.UserId;
                    bool forceDataCheck = false, maintenanceValue = false, banned = false;

                    if (authenticationResponse.ScriptData.ContainsKey("forceDataCheck"))
                    {
                        forceDataCheck = (bool)authenticationResponse.ScriptData.GetBoolean("forceDataCheck");
                    }

                    if (authenticationResponse.ScriptData.ContainsKey("maintenance"))
                    {
                        maintenanceValue = authenticationResponse.ScriptData.GetBoolean("maintenance") == true;
                    }

                    if (authenticationResponse.ScriptData.ContainsKey("banned"))
                    {
                        banned = authenticationResponse.ScriptData.GetBoolean("banned") == true;
                    }

                    CheckBanState(banned);
                    onlineManagerImpl.ReadUpdateInfoFromGSData(authenticationResponse.ScriptData);

                    GetLiveDataFromServer(authenticationResponse.ScriptData);
                    if (_OnAuthenticated != null)
                    {
                        _OnAuthenticated(true, hasBecomeUnrecognized, false, authenticationResponse.UserId, forceDataCheck, maintenanceValue, banned);
                    }
                }
                else
                {
                    if (_OnAuthenticated != null)
                    {
                        _OnAuthenticated(false, false, false, null, false, false, false);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Authenticate the user with a username and a password. This type of authentication is the most robust, 
    /// usually used in conjunction with a login system, in which the app or web-site assists the user on sign-up. 
    /// If you are using Facebook or another Social Network for authentication, we recommend using the respective login call as it will handle linking for you. 
    /// You can still use AuthenticateWithUsernamePassword and manually hand off the authentication token as part of the call for authentication handoff.
    /// </summary>
    public void AuthenticateWithUsernamePassword(string user, string password, Action<GameSparks.Api.Responses.ServerTimedAuthenticationResponse> _OnAuthenticated)
    {
        if (!InternetAvailable)
        {
            if (_OnAuthenticated != null)
            {
                _OnAuthenticated(onlineManagerImpl.authenticateErrorResponse);
            }

            return;
        }

        onlineManagerImpl.AuthenticateWithUsernamePassword(user, password, delegate (GameSparks.Api.Responses.ServerTimedAuthenticationResponse response)
        {
            if (!response.HasErrors)
            {
                loginType = LoginTypeEnum.UserPass;
            }

            if (_OnAuthenticated != null)
            {
                _OnAuthenticated(response);
            }
        });

    }

    /// <summary>
    /// Logout if logged with a email, username or a facebook
    /// </summary>
    public void Logout()
    {
        GFFOnlineManager.Instance.SocialDisconnect(delegate (bool obj)
        {
            loginType = LoginTypeEnum.None;
            GameFSM.Instance.DisconnectFromFacebook(false);
        });
    }

    /// <summary>
    /// This mehod will call Disconnect() and destroy all GameSparks related instances
    /// </summary>
    public void Disconnect()
    {
        onlineManagerImpl.Disconnect();
    }

    #endregion //EXTERNAL_SERVICES_USE

    #region GAME_SPARKS_USE

    public void RegisterUserDevice(string deviceId, Action<bool, bool, bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_REGISTER_USER_DEVICE requestRegisterUserDevice = new GameSparks.Api.Requests.LogEventRequest_REGISTER_USER_DEVICE();
        requestRegisterUserDevice.Set_deviceId(deviceId);
        requestRegisterUserDevice.Send(delegate (GameSparks.Api.Responses.LogEventResponse response)
        {
            bool value = false;
            bool deviceChanged = false;

            if (!response.HasErrors && response.ScriptData.ContainsKey("multidevice") && response.ScriptData.ContainsKey("deviceChanged"))
            {
                value = (bool)response.ScriptData.GetBoolean("multidevice");
                deviceChanged = (bool)response.ScriptData.GetBoolean("deviceChanged");
            }

            if (callback != null)
            {
                callback(value, deviceChanged, !response.HasErrors);
            }
        });
    }

    

    /// <summary>
    /// Retrieve live values from the server 
    /// </summary>
    void GetLiveDataFromServer(GameSparks.Core.GSData scriptData)
    {
        if (scriptData == null)
        {
            return;
        }

        // Season end date
        if (scriptData.ContainsKey("seasonEnd"))
        {
            long? seasonEnd = scriptData.GetLong("seasonEnd");
            long fEndDateUTC = seasonEnd == null ? 0L : (long)seasonEnd;
            if (fEndDateUTC > 0)
            {
                GameFSM.liveData.seasonsAutomated = true;
                GameFSM.liveData.seasonEnd = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(fEndDateUTC);
            }
        }

        if (scriptData.ContainsKey("seasonIndex"))
        {
            var val = scriptData.GetInt("seasonIndex");
            GameFSM.liveData.seasonIndex = val == null ? -1 : (int)val;
        }

        if (scriptData.ContainsKey("quarantine"))
        {
            GameFSM.liveData.quarantine = scriptData.GetBoolean("quarantine") != null && (bool)scriptData.GetBoolean("quarantine");
        }

        if (scriptData.ContainsKey("localization"))
        {
            var val = scriptData.GetInt("localization");
            GameFSM.liveData.localizationVersion = val == null ? -1 : (int)val;
        }

        if (scriptData.ContainsKey("utcNow"))
        {
            GameFSM.liveData.authenticateUTC = GameSparksManager.EpochToDateTime(scriptData.GetLong("utcNow") ?? 0L);
            GameFSM.liveData.serverTimeSet = true;

            if (scriptData.ContainsKey("lastSeen"))
            {
                DateTime lastSeenDateTime = GameSparksManager.EpochToDateTime(scriptData.GetLong("lastSeen") ?? 0L);

                DateTime currentDateTime = GameSparksManager.EpochToDateTime(scriptData.GetLong("utcNow") ?? 0L);

                GameFSM.liveData.timeAway = currentDateTime - lastSeenDateTime;

                if (MultiplayerManager.Instance != null)
                    MultiplayerManager.Instance.PlayerAuthenticated(GameFSM.liveData.timeAway);
            }
        }
        else
        {
            GameFSM.liveData.serverTimeSet = false;
        }

        if (scriptData.ContainsKey("summerSkinEnabled"))
        {
            bool summerSkinEnabled = scriptData.GetBoolean("summerSkinEnabled") == true;
            GameFSM.liveData.summerSkinEnabled = summerSkinEnabled;
        }

        if (scriptData.ContainsKey("christmasSkinEnabled"))
        {
            bool christmasSkinEnabled = scriptData.GetBoolean("christmasSkinEnabled") == true;
            GameFSM.liveData.christmasSkinEnabled = christmasSkinEnabled;
        }

        // Allows xena
        if (scriptData.ContainsKey("xenaAvailable"))
        {
            bool newXenaAvailable = scriptData.GetBoolean("xenaAvailable") == true;
            if (newXenaAvailable != GameFSM.gameData.isXenaAvailable)
            {
                GameFSM.gameData.isXenaAvailable = newXenaAvailable;
                GameFSM.RequireSaveAfterInit = true;
            }
        }

        // Security offer
        if (scriptData.ContainsKey("securityOffer"))
        {
            bool newSecurityOfferValue = scriptData.GetBoolean("securityOffer") == true;
            if (newSecurityOfferValue != GameFSM.gameData.isSecurityOfferActivate)
            {
                GameFSM.gameData.isSecurityOfferActivate = newSecurityOfferValue;
                GameFSM.RequireSaveAfterInit = true;
            }
        }

        // In Game Purchase validation skip setting
        if (Application.platform == RuntimePlatform.IPhonePlayer
           && scriptData.ContainsKey("skipInAppValidationiOS"))
        {
            if (ShopManager.Instance != null)
            {
                bool UseSkipAppleValidation = scriptData.GetBoolean("skipInAppValidationiOS") == true;
                ShopManager.Instance.ToggleSkipServerValidation(UseSkipAppleValidation);
            }
        }
        else if (Application.platform == RuntimePlatform.Android &&
          scriptData.ContainsKey("skipInAppValidationAndroid"))
        {
            if (ShopManager.Instance != null)
            {
                bool UseSkipGoogleValidation = scriptData.GetBoolean("skipInAppValidationAndroid") == true;
                ShopManager.Instance.ToggleSkipServerValidation(UseSkipGoogleValidation);
            }
        }
    }

    /// <summary>
    /// Configure remote push notification settings for a specific player device. <br/>
    /// Tokens can be obtained from Apple or Google in addition to configuring the push config in the portal.
    /// </summary>
    /// <param name="token">The device push token from Apple or Google</param>
    public void InitializePushNotifications(string token, Action<GameSparks.Api.Responses.PushRegistrationResponse> _onComplete = null)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.pushRegistrationErrorResponse);

            return;
        }

        onlineManagerImpl.InitializePushNotifications(token, _onComplete);
    }

    /// <summary>
    /// Retrieve list of Players according to player memory
    /// </summary>
    public void MatchmakingRetrievePlayerByDifficulty(string _eventId, int _matchmakingValue, int _playerFame, int _numResults, bool filterOnlinePlayers, bool _useShield, Action<List<LeaderboardPlayerInfo>> _onFinished)
    {
        if (!InternetAvailable)
        {
            if (_onFinished != null)
                _onFinished(null);
            return;
        }

        onlineManagerImpl.MatchmakingRetrievePlayerByDifficulty(_eventId, _matchmakingValue, _playerFame, _numResults, filterOnlinePlayers, _useShield, _onFinished);
    }

    /// <summary>
    /// Delete Player Entry From Leaderboard.
    /// </summary>
    public void DeleteEntryFromLeaderboard(string _targetPlayerId, string _leaderboardId, Action<GameSparks.Api.Responses.LogEventResponse> _onCompleted)
    {
        if (!InternetAvailable)
        {
            if (_onCompleted != null)
                _onCompleted(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.DeleteEntryFromLeaderboard(_targetPlayerId, _leaderboardId, _onCompleted);
    }

    public void SubtractShield(string _targetPlayerId, float _hours = -1f, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete = null)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SubtractShield(_targetPlayerId, _hours, _onComplete);
    }

    /// <summary>
    /// Called when the player begins an attack on someone else, or a defender logs in. Adds a brief shield to the affected defender. 
    /// </summary>
    public void AddBriefShield(string _defenderId, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete = null)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.AddBriefShield(_defenderId, _onComplete);
    }

    /// <summary>
    /// Uploads the match result between two player and saves it to a reward collection.
    /// </summary>
    /// <param name="ongoingMatchId">Ongoing match replaced by this match result.</param>
    /// <param name="_matchResult">MatchResult class, that contains all information about a battle between two players and replays.</param>
    public void UploadMatchResult(string ongoingMatchId, MatchResult _matchResult, ConversionMode _conversionMode, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        MatchResultSummary matchResultSummary = MatchResultSummary.CreateInstance(_matchResult);    

        string filename = string.Format("MatchResult_{0}_{1}_{2}",
          matchResultSummary.eventId,
          matchResultSummary.attacker.playerId,
          matchResultSummary.defender.playerId
        );

        byte[] bytes = SaveGameManager.Instance.SaveFile<MatchResult>(_matchResult, _conversionMode);

        UploadFile(filename, bytes, delegate (GameSparks.Api.Messages.UploadCompleteMessage uploadCompleteResponse)
        {
            if (uploadCompleteResponse.UploadData != null && uploadCompleteResponse.UploadData.FileName != null
                && uploadCompleteResponse.UploadData.FileName.Contains(filename))
            {
                if (uploadCompleteResponse.HasErrors)
                {
                    if (_onComplete != null)
                        _onComplete(CreateCustomLogEventResponseError("[UploadMatchResult] Couldn't upload matchResultFile"));
                }
                else
                {
                    matchResultSummary.uploadId = uploadCompleteResponse.UploadId;
                    onlineManagerImpl.UploadMatchResult(ongoingMatchId, matchResultSummary, _matchResult, _onComplete);
                }
            }
        });
    }

    /// <summary>
    /// Get the current season end datetime
    /// </summary>
    public void CheckSeasonEnd(Action<bool> callback = null)
    {
        onlineManagerImpl.CheckSeasonEnd(callback);
    }

    /// <summary>
    /// Retrieve all the ongoing battles a user played and returns a list of results. 
    /// A player will receive battle results while he’s sleeping or he was victim of an attack..
    /// </summary>
    public void RetrieveMatchResults(bool bWantToDeleteResults, Action<GameSparks.Api.Responses.LogEventResponse, List<MatchResultSummary>> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse, null);
            return;
        }

        onlineManagerImpl.RetrieveMatchResults(bWantToDeleteResults, _onComplete);
    }

    public void SaveOngoingMatch(BaseMatch _baseMatch, MatchSnapshot _matchSnapshot, OngoingMatch _onGoingMatch, ConversionMode _conversionMode, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        string filename = string.Format("OngoingMatch_{0}_{1}_{2}",
        _baseMatch.GetName(),
        _matchSnapshot.playerInfo.id,
        _matchSnapshot.enemyInfo.id
        );

        byte[] bytes = SaveGameManager.Instance.SaveFile<MatchSnapshot>(_matchSnapshot, _conversionMode);

        UploadFile(filename, bytes, delegate (GameSparks.Api.Messages.UploadCompleteMessage uploadCompleteResponse)
        {
            if (uploadCompleteResponse.UploadData != null && uploadCompleteResponse.UploadData.FileName != null
                && uploadCompleteResponse.UploadData.FileName.Contains(filename))
            {
                if (uploadCompleteResponse.HasErrors)
                {
                    if (_onComplete != null)
                        _onComplete(CreateCustomLogEventResponseError("[SaveOngoingMatch] Couldn't upload matchSnapshot"));
                }
                else
                {
                    onlineManagerImpl.SaveOngoingMatch(_matchSnapshot.playerInfo.id, _matchSnapshot.enemyInfo.id, uploadCompleteResponse.UploadId, delegate (GameSparks.Api.Responses.LogEventResponse saveMatchResponse)
                    {
                        if (!saveMatchResponse.HasErrors)
                        {

                            var data = saveMatchResponse.ScriptData;

                            var ongoingMatch = data.GetGSData("ongoingMatch");
                            var ongoingID = ongoingMatch.GetGSData("_id");

                            _onGoingMatch.id = ongoingID.GetString("$oid");
                            _onGoingMatch.matchSnapshotUploadId = uploadCompleteResponse.UploadId;

                            onlineManagerImpl.UpdateCombatSimulationData(_onGoingMatch.id, _onGoingMatch.combatSimulatorData, delegate (GameSparks.Api.Responses.LogEventResponse updateSimulationResponse)
                            {
                                if (updateSimulationResponse.HasErrors)
                                {
                                    if (_onComplete != null)
                                    {
                                        _onComplete(CreateCustomLogEventResponseError("[SaveOngoingMatch] Couldn't update simulation Data"));
                                    }

                                    return;
                                }

                                if (_onComplete != null)
                                {
                                    _onComplete(updateSimulationResponse);
                                }
                            });
                        }
                        else
                        {
                            if (_onComplete != null)
                                _onComplete(CreateCustomLogEventResponseError("[SaveOngoingMatch] Couldn't save ongoingMatch"));
                        }
                    });
                }
            }
        }
        );

    }

    /// <summary>
    /// this method should only be called when the player is defender, post combat is over.
    /// </summary>
    /// <param name="_ongoingMatchId">the match id tha was created before the match started</param>
    /// <param name="_combatSimulatorData">the combat simulation data</param>
    /// <param name="_onComplete">the callback delegated when the update is complete</param>
    public void UpdateCombatSimulationData(string _ongoingMatchId, CombatSimulator.CombatSimulatorData _combatSimulatorData, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        if (_combatSimulatorData == null)
        {
            return;
        }

        onlineManagerImpl.UpdateCombatSimulationData(_ongoingMatchId, _combatSimulatorData, _onComplete);
    }

    /// <summary>
    /// Retrieves all ongoing matches for a given player.
    /// </summary>
    public void RetrieveOngoingMatches(bool _bWantToDeleteResults, ConversionMode _conversionMode, Action<GameSparks.Api.Responses.LogEventResponse, List<OngoingMatch>> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse, new List<OngoingMatch>());
            return;
        }

        onlineManagerImpl.RetrieveOngoingMatches(_bWantToDeleteResults, _conversionMode, _onComplete);
    }


    /// <summary>
    /// Adds a callback that will be invoked when a new online message is received
    /// </summary>
    /// <param name="callback"> the callback action to invoke</param>

    public void AddOnlineMessageCallback(Action<OnlineMessage> callback)
    {
        onlineManagerImpl.AddOnlineMessageCallback(callback);
    }


    /// <summary>
    /// Removes a callback from the list
    /// </summary>
    /// <param name="callback"> the callback to remove</param>

    public void RemoveOnlineMessageCallback(Action<OnlineMessage> callback)
    {
        onlineManagerImpl.RemoveOnlineMessageCallback(callback);
    }


    /// <summary>
    ///     Retrieves Online Messages
    ///     Online Messages represents a generic messaging platform primarily aimed at providing a central instance of an inbox type interface within an app. It was designed to hold transient messages for registered users of an app – suitable for simple ephemeral messaging. It’s been developed to hold a variety of messaging styles such as chat, system announcements and goals / targets and later extended to deliver push notification based messaging. It has been further extended to support the notion of an “OrbDonation”.
    ///     Online Messages have a number of standard characteristics notably the messageType, title, description which allow you to categorise and render them within your user interface. Messages can also contain a free-form scriptData. It is suggested that this scriptData is used in the client to add some structure and commands around the message to allow it to be rendered and actions in a certain fashion. There are also additional characteristics such as the sender id which can be used to denote source; and some more that can be used for your own purposes as necessary (additional, delivery group, importance, attachment).
    ///     OnlineMessages can be deleted in three discrete forms. By a manually initiated deletion using the DeleteOnlineMessage call. They can also be deleted through a set of automated events that trigger based on state, time and other characteristics. And lastly they can also be deleted from the messageType being modified in the user details.
    /// </summary>
    /// <param name="callback">Returns a list of OnlineMessage and isAvailable.</param>

    public void GetOnlineMessages(Action<List<OnlineMessage>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<OnlineMessage>(50, 0, "OnlineMessage", true, callback);
    }


    /// <summary>
    ///     Retrieves Online Messages
    ///     Online Messages represents a generic messaging platform primarily aimed at providing a central instance of an inbox type interface within an app. It was designed to hold transient messages for registered users of an app – suitable for simple ephemeral messaging. It’s been developed to hold a variety of messaging styles such as chat, system announcements and goals / targets and later extended to deliver push notification based messaging. It has been further extended to support the notion of an “OrbDonation”.
    ///     Online Messages have a number of standard characteristics notably the messageType, title, description which allow you to categorise and render them within your user interface. Messages can also contain a free-form scriptData. It is suggested that this scriptData is used in the client to add some structure and commands around the message to allow it to be rendered and actions in a certain fashion. There are also additional characteristics such as the sender id which can be used to denote source; and some more that can be used for your own purposes as necessary (additional, delivery group, importance, attachment).
    ///     OnlineMessages can be deleted in three discrete forms. By a manually initiated deletion using the DeleteOnlineMessage call. They can also be deleted through a set of automated events that trigger based on state, time and other characteristics. And lastly they can also be deleted from the messageType being modified in the user details.
    /// </summary>
    /// <param name="entryCount">Lets you choose how much entries you want return (default: 50).</param>
    /// <param name="offset">Set an offset in the query (default: 0).</param>
    /// <param name="callback">Returns a list of OnlineMessage and isAvailable.</param>

    public void GetOnlineMessages(int entryCount, int offset, Action<List<OnlineMessage>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<OnlineMessage>(entryCount, offset, "OnlineMessage", true, callback);
    }


    /// <summary>
    ///     Retrieves Orb Donations
    ///     Orb Donations is an extension of Online Messages. They hold information about other players who have donated orbs to you when in a Team. 
    /// </summary>
    /// <param name="callback">Returns a list of OrbDonation and isAvailable.</param>

    public void GetOrbDonations(Action<List<OrbDonation>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<OrbDonation>(50, 0, "OrbDonation", false, callback);
    }


    /// <summary>
    ///     Retrieves Orb Donations
    ///     Orb Donations is an extension of Online Messages. They hold information about other players who have donated orbs to you when in a Team. 
    /// </summary>
    /// <param name="entryCount">Lets you choose how much entries you want return (default: 50).</param>
    /// <param name="offset">Set an offset in the query (default: 0).</param>
    /// <param name="callback">Returns a list of OrbDonation and isAvailable.</param>

    public void GetOrbDonations(int entryCount, int offset, Action<List<OrbDonation>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<OrbDonation>(entryCount, offset, "OrbDonation", false, callback);
    }


    /// <summary>
    ///     Retrieves messages by type
    /// </summary>
    /// <param name="typeStr">Lets you choose what type of message to get</param>
    /// <param name="includeConsumed">When false it doesn't return messages that the user has consumed. When true it returns all messages, no matter the state. </param> 
    /// <param name="callback">Returns a list of messages we wanted and isAvailable.</param>

    public void GetMessagesOfType(string typeStr, bool includeConsumed, Action<List<object>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<object>(50, 0, typeStr, includeConsumed, callback);
    }


    /// <summary>
    ///     Retrieves all messages that user has received.
    /// </summary>
    /// <param name="callback">Returns a list of messages that user has received.</param>

    public void GetMessages(Action<List<object>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<object>(50, 0, null, true, callback);
    }


    /// <summary>
    ///     Retrieves all messages that user has received.
    /// </summary>
    /// <param name="entryCount">Lets you choose how much entries you want return (default: 50).</param>
    /// <param name="offset">Set an offset in the query (default: 0).</param>
    /// <param name="callback">Returns a list of messages that user has received.</param>

    public void GetMessages(int entryCount, int offset, Action<List<object>, bool> callback = null)
    {
        onlineManagerImpl.GetImportantMessages<object>(entryCount, offset, null, true, callback);
    }


    /// <summary>
    ///     Marks a message as read.
    /// </summary>
    /// <param name="messageId">Id of message we want to mark it as read.</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void MarkMessageAsRead(string messageId, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(messageId, 1, -1, -1, 0, null, callback);
    }


    /// <summary>
    ///     Marks a message as from read to no read or vice-versa.
    /// </summary>
    /// <param name="messageId">Id of message we want to mark it as read or unread.</param>
    /// <param name="state">Bool that you want to change the state to.</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void MarkMessageAsRead(string messageId, bool state, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(messageId, (state == true) ? 1 : 0, -1, -1, 0, null, callback);
    }


    /// <summary>
    ///     Marks a message as read by typing message type and timestamp.
    /// </summary>
    /// <param name="timestamp">Timestamp of message.</param>
    /// <param name="messageType">Type of message</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void MarkMessageAsRead(long timestamp, string messageType, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(null, 1, -1, -1, timestamp, messageType, callback);
    }


    /// <summary>
    /// Consumes a message
    /// </summary>
    /// <param name="messageId">Id of Message that we want to mark as consumed</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void ConsumeMessage(string messageId, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(messageId, 1, 1, -1, 0, null, callback);
    }


    /// <summary>
    ///     Consumes a message.
    /// </summary>
    /// <param name="messageId">Id of Message that we want to mark as consumed</param>
    /// <param name="state">State of the message</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void ConsumeMessage(string messageId, bool state, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(messageId, (state == true) ? 1 : -1, (state == true) ? 1 : 0, -1, 0, null, callback);
    }


    /// <summary>
    ///     Consumes a message.
    /// </summary>
    /// <param name="timestamp">Timestamp of message.</param>
    /// <param name="messageType">Type of message</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void ConsumeMessage(long timestamp, string messageType, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(null, 1, 1, -1, timestamp, messageType, callback);
    }


    /// <summary>
    ///     Deletes a message by ID.
    /// </summary>
    /// <param name="messageId">Id of message that we want to delete</param>
    /// <param name="callback">Returns a bool informing the state of the operation.</param>

    public void DeleteMessage(string messageId, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(messageId, -1, -1, 1, 0, null, callback);
    }


    /// <summary>
    ///     Deletes a message by type and timestamp.
    /// </summary>
    /// <param name="timestamp">Timestamp of message.</param>
    /// <param name="messageType">Type of message</param>
    /// <param name="callback">Returns a bool informing the state of the message.</param>

    public void DeleteMessage(long timestamp, string messageType, Action<bool> callback = null)
    {
        onlineManagerImpl.SetImportantMessageState(null, -1, -1, 1, timestamp, messageType, callback);
    }


    /// <summary>
    ///     Wipes out old messages, keeping messages up to 62 days and unimportant messages up to 7 days.
    /// </summary>
    /// <param name="callback">Returns a bool informing the state of the operation.</param>

    public void DeleteOldMessages(Action<bool> callback = null)
    {
        onlineManagerImpl.DeleteOldMessages (62, 7, null, callback);
    }


    /// <summary>
    ///     Wipes out old messages
    /// </summary>
    /// <param name="expiryDays">Max number of days that the messages are kept.</param>
    /// <param name="consumedDays">Max number of days that unimportant messages are kept.</param>
    /// <param name="typeFilter">Allows you to limit the cheat to a particular message type.</param>
    /// <param name="callback">Returns a bool informing the state of the operation.</param>

    public void DeleteOldMessages(int expiryDays, int consumedDays, string typeFilter, Action<bool> callback = null)
    {
        onlineManagerImpl.DeleteOldMessages(expiryDays, consumedDays, typeFilter, callback);
    } 


    /// <summary>
    /// Sets the push notification subscription state
    /// </summary>
    /// <remarks>
    /// All players are subscribed to all push notifications by default.
    /// </remarks>
    /// <param name="pushKey">The Push Key / Action </param>
    /// <param name="callback">returns a response value if it is available</param>

    public void SetPushSuscriptionState(string pushKey, bool subscribe, Action<bool> callback = null)
    {
        onlineManagerImpl.SetPushSuscriptionState(pushKey, subscribe, callback);
    }


    /// <summary>
    ///     Gets the subscription state of a certain action
    /// </summary>
    /// <param name="pushKey">The action to send to server: push key.</param>
    /// <param name="callback">Returns a bool flag with the value and other bool flag indicating the availability of the servers.</param>

    public void GetPushSubscriptionState(string pushKey, Action<bool, bool> callback = null)
    {
        onlineManagerImpl.GetPushSubscriptionState(pushKey, callback);
    }


    /// <summary>
    /// Update PowerAndFame of player leaderboard if it has score
    /// </summary>
    public void UpdateLeaderboardScore(MultiplayerEvent multiplayerEvent, MultiplayerEvent.LeaderboardUptdateTrigger trigger)
    {
        if (!InternetAvailable)
        {
            return;
        }

        MultiplayerEvent.UpdateScoreInfo[] updateScoreInfos = multiplayerEvent.updateScoreInfo;

        for (int i = 0; i < updateScoreInfos.Length; i++)
        {
            MultiplayerEvent.UpdateScoreInfo updateScoreInfo = updateScoreInfos[i];

            if (updateScoreInfo.HasToSendScores(trigger))
            {
                var eventName = updateScoreInfo.eventName;

                int scorePower = multiplayerEvent.GetScore1(eventName, true);

                int scoreFame = multiplayerEvent.GetScore2(eventName, true);

                if (updateScoreInfo.isLocal)
                {
                    PostFameAndPower(scorePower, scoreFame, null);
                }
            }
        }
    }

    public void PostFameAndPower(int fame, int power, Action<bool> callback = null)
    {
        string country = GameFSM.userSaveGame.GetUserInfo().GetCountry();

        onlineManagerImpl.PostFameAndPower(fame, power, country, callback);
    }

    public void GetPositionInLeaderBoard(string _name, Action<int> _callback)
    {

        _name = GameSparksManager.GetQuarantineKeyIfRequired(_name);

        if (!InternetAvailable)
        {
            if (_callback != null)
                _callback(-1);
            return;
        }


        GameSparks.Api.Requests.AroundMeLeaderboardRequest request = new GameSparks.Api.Requests.AroundMeLeaderboardRequest();
        request.SetLeaderboardShortCode(_name).SetEntryCount(2);
        request.Send(delegate (GameSparks.Api.Responses.AroundMeLeaderboardResponse response)
        {
            if (!response.HasErrors)
            {
                foreach (var _data in response.Data)
                {
                    if (_data.UserId == GameFSM.userSaveGame.GetUserInfo().GetUserId(false))
                    {
                        _callback((int)_data.Rank);
                        return;
                    }
                }
                _callback(-1);
            }
            else
            {
                _callback(-1);
            }
        });
    }

    /// <summary>
    /// Upload a file to the game
    /// </summary>
    public void UploadFile(string _filename, byte[] _bytes, Action<GameSparks.Api.Messages.UploadCompleteMessage> _OnUploadCompleted, string playerID = null, bool _uploadUserInfo = false)
    {
        if (!InternetAvailable)
        {
            if (_OnUploadCompleted != null)
            {
                _OnUploadCompleted(onlineManagerImpl.uploadCompleteErrorMessage);
            }
            return;
        }

        Action<GameSparks.Api.Messages.UploadCompleteMessage> actionUpLoadComplete = null;
        actionUpLoadComplete = delegate (GameSparks.Api.Messages.UploadCompleteMessage message)
        {
            if (message.UploadData != null
            && message.UploadData.FileName != null
            && message.UploadData.FileName.Contains(_filename))
            {
                GameSparks.Api.Messages.UploadCompleteMessage.Listener -= actionUpLoadComplete;

                if (_OnUploadCompleted != null)
                {
                    _OnUploadCompleted(message);
                }
            }
        };

        onlineManagerImpl.UploadBinaryFileRequest(_filename, _bytes, actionUpLoadComplete, playerID, _uploadUserInfo);
    }

    /// <summary>
    /// Download the file data by providing the file uploadId
    /// </summary>
    public void DownloadFile<T>(string uploadId, Action<GameSparks.Api.Responses.GetUploadedResponse, T> _OnComplete, ConversionMode _conversionMode = ConversionMode.None) where T : new()
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
            {
                _OnComplete(onlineManagerImpl.getUploadErrorResponse, default(T));
            }
            return;
        }

        onlineManagerImpl.DownloadFileRequest(uploadId, delegate (GameSparks.Api.Responses.GetUploadedResponse _response, byte[] _data)
        {
            T _deserializedData = default(T);

            if (!_response.HasErrors && _data != null)
            {
                bool deserializationFailed = false;

                _deserializedData = GFFSerializator<T>.TryToDeserialize(_data, out deserializationFailed, _conversionMode);

                if (deserializationFailed)
                {
                    _response = uploadedResponseError;
                    _deserializedData = default(T);

                }
            }

            _OnComplete(_response, _deserializedData);
        }, true);
    }

    /// <summary>
    /// Download file userId and fileName
    /// </summary>
    public void GetPlayerFilesId(string playerId, Action<string, string> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
            {
                _OnComplete(null, null);
            }
            return;
        }

        onlineManagerImpl.GetPlayerFilesId(playerId, _OnComplete);
    }

    /// <summary>
    /// Deletes the player uploaded file
    /// </summary>
    public void DeleteFile(string uploadId, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.DeleteFile(uploadId, _onComplete);
    }

    /// <summary>
    /// Solution to purgue upload system files
    /// </summary>
    public void PurgeSystemUploadedFiles()
    {
        string playerID;

        playerID = GameFSM.userSaveGame.user.GetUserId(false);

        if (!string.IsNullOrEmpty(playerID))
        {
            GameSparks.Api.Requests.LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES request = new GameSparks.Api.Requests.LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES();

            request.Set_playerID(playerID).Send(delegate (GameSparks.Api.Responses.LogEventResponse response) { });
        }
    }

    /// <summary>
    /// Upload a file to the game
    /// </summary>
    public void UploadSaveGame(string _filename, byte[] _data, Action<GameSparks.Api.Messages.UploadCompleteMessage> _OnUploadCompleted, string playerID = null, bool updateUserInfo = false)
    {
        if (!InternetAvailable)
        {
            if (_OnUploadCompleted != null)
                _OnUploadCompleted(onlineManagerImpl.uploadCompleteErrorMessage);
            return;
        }

        onlineManagerImpl.UploadBinaryFileRequest(_filename, _data, _OnUploadCompleted, playerID, updateUserInfo);
    }

    /// <summary>
    /// Download the file data by providing the file uploadId
    /// </summary>
    public void DownloadSaveGameByUploadId(string uploadId, Action<GameSparks.Api.Responses.GetUploadedResponse, byte[]> _OnFinishedDownload)
    {
        if (!InternetAvailable)
        {
            if (_OnFinishedDownload != null)
                _OnFinishedDownload(onlineManagerImpl.getUploadErrorResponse, null);
            return;
        }

        onlineManagerImpl.DownloadFileRequest(uploadId, _OnFinishedDownload, true);
    }

    /// <summary>
    /// remove orphan gamedata files
    /// </summary>
    public void DeleteOrphanFiles(Action<GameSparks.Api.Responses.LogEventResponse> _completed)
    {
        if (!InternetAvailable)
        {
            if (_completed != null)
                _completed(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.DeleteOrphanFiles(_completed);
    }

    public void ReplaceBatchUpload(string batchId, Action<GameSparks.Api.Responses.LogEventResponse> _completed)
    {
        if (!InternetAvailable)
        {
            if (_completed != null)
                _completed(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.ReplaceBatchUpload(batchId, _completed);
    }

    public string GetGSAuthenticatedID()
    {
        return GameSparks.Core.GS.GSPlatform.UserId;
    }

    /// <summary>
    /// Get The Updated Time from the server
    /// </summary>
    public void GetServerTime(Action<DateTime?> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(null);
            return;
        }

        onlineManagerImpl.GetServerTime(_onComplete);
    }

    public static GameSparks.Api.Responses.LogEventResponse CreateCustomLogEventResponseError(string _errorMessage)
    {
        Dictionary<string, object> eventAttribute = new Dictionary<string, object>();
        eventAttribute.Add("message", _errorMessage);

        var eventAttributeData = new GameSparks.Core.GSData(eventAttribute);
        var data = new Dictionary<string, object>();
        data.Add("error", eventAttributeData);
        var gsData = new GameSparks.Core.GSData(data);

        return new GameSparks.Api.Responses.LogEventResponse(gsData);
    }

    /// <summary>
    /// Get the force update information
    /// </summary>
    public void GetForceUpdate(Action<UpdateInfo, GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(GameFSM.userSaveGame.updateInfo, onlineManagerImpl.logEventErrorResponse);

            return;
        }

        onlineManagerImpl.GetForceUpdate(_OnComplete);
    }

    /// <summary>
    /// Retrieve server game data from a collection with CollectionEntry constraint
    /// </summary>
    public void GetCollection<T>(string _collectionName, Action<GameSparks.Api.Responses.LogEventResponse, T[]> _OnComplete) where T : CollectionEntry, new()
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse, null);
            return;
        }

        onlineManagerImpl.GetCollection<T>(_collectionName, _OnComplete);
    }

    /// <summary>
    /// Retrieve a single entry from a collection with CollectionEntry constraint
    /// </summary>
    public void GetCollectionEntry<T>(string _collectionName, string _entryId, Action<GameSparks.Api.Responses.LogEventResponse, T> _OnComplete) where T : CollectionEntry, new()
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse, default(T));
            return;
        }

        onlineManagerImpl.GetCollectionEntry<T>(_collectionName, _entryId, _OnComplete);
    }

    /// <summary>
    /// Retrieves a single document with a particular entry version
    /// </summary>
    public void GetCollectionEntryWithVersion<T>(string _collectionName, string _entryId, int version, Action<GameSparks.Api.Responses.LogEventResponse, T> _OnComplete) where T : CollectionEntry, new()
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse, default(T));
            return;
        }

        onlineManagerImpl.GetCollectionEntryWithVersion<T>(_collectionName, _entryId, version, _OnComplete);
    }

    /// <summary>
    /// Retrieves my document from a collection
    /// </summary>
    public void GetMyCollectionEntry(string collectionName, Action<Dictionary<string, object>, bool> callback = null)
    {
        if (!InternetAvailable)
        {
            if (callback != null)
                callback(null, false);
            return;
        }

        onlineManagerImpl.GetMyCollectionEntry(collectionName, callback);
    }

    /// <summary>
    /// Get Maintenance Mode if targetPlayer is admin or supervisor
    /// </summary>
    /// <param name="_OnComplete">bool result return true if maintenance is on </param>
    public void GetMaintenanceMode(string _targetPlayerId, Action<bool, GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
            {
                _OnComplete(false, onlineManagerImpl.logEventErrorResponse);
            }
            return;
        }

        onlineManagerImpl.GetMaintenanceMode(_targetPlayerId, _OnComplete);
    }

    /// <summary>
    /// Set Maintenance Mode
    /// </summary>
    public void SetMaintenanceMode(bool _maintenanceMode, bool _resetForceUpdate, string _userID, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SetMaintenanceMode(_maintenanceMode, _resetForceUpdate, _userID, _OnComplete);
    }

    /// <summary>
    /// Set Game Version that required a force update
    /// </summary>
    public void SetForceUpdate(string _gameVersion, bool _forceUpdate, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SetForceUpdate(_gameVersion, _forceUpdate, _OnComplete);
    }

    /// <summary>
    /// Retrieve the last known user name.
    /// </summary>
    public void RetrievePlayerUserName(string playerID, Action<string, GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
            {
                _OnComplete(string.Empty, onlineManagerImpl.logEventErrorResponse);
            }
            return;
        }

        onlineManagerImpl.RetrievePlayerUserName(playerID, _OnComplete);
    }

    /// <summary>
    /// Authenticates an administrator with a username and a password.
    /// </summary>
    public void AuthenticateAsAdmin(string user, string password, Action<GameSparks.Api.Responses.ServerTimedAuthenticationResponse> _OnAuthenticated)
    {
        if (!InternetAvailable)
        {
            if (_OnAuthenticated != null)
                _OnAuthenticated(onlineManagerImpl.authenticateErrorResponse);

            return;
        }

        onlineManagerImpl.AuthenticateAsAdmin(user, password, delegate (GameSparks.Api.Responses.ServerTimedAuthenticationResponse _response)
        {
            if (!_response.HasErrors)
            {
                loginType = LoginTypeEnum.UserPass;
            }

            if (_OnAuthenticated != null)
                _OnAuthenticated(_response);
        });
    }

    /// <summary>
    /// Admin get GameData
    /// </summary>
    /// <param name="playerID">the id of the player whose gamedata is requested. </param>
    /// <param name="callback">the action that is called when it receives the response from the server.
    /// This returns the gameData and a bool flag for successful or unsuccessful downloaded </param>
    public void AdminGetGameData(string playerID, Action<GameData, UserInfo, bool> callback)
    {
        GameSparks.Api.Requests.LogEventRequest_ADMIN_GET_GAME_DATA requestData = new GameSparks.Api.Requests.LogEventRequest_ADMIN_GET_GAME_DATA();

        requestData.Set_playerID(playerID).Send(delegate (GameSparks.Api.Responses.LogEventResponse response)
        {
            if (!response.HasErrors && response.ScriptData.ContainsKey("playerData"))
            {
                GameSparks.Core.GSData playerData = response.ScriptData.GetGSData("playerData");

                string gameDataUploadId = playerData.ContainsKey("gameDataUploadId") ? playerData.GetString("gameDataUploadId") : null;

                if (!string.IsNullOrEmpty(gameDataUploadId))
                {
                    DownloadFile<GameData>(gameDataUploadId, delegate (GameSparks.Api.Responses.GetUploadedResponse response2, GameData gameData)
                    {
                        if (callback != null)
                        {
                            if (!response2.HasErrors)
                                callback(gameData, ConvertGSToUserInfo(playerData), true);
                            else
                                callback(null, null, false);
                        }
                    }, ConversionMode.None);
                }
                else
                {
                    if (callback != null)
                        callback(null, null, false);
                }
            }
            else
            {
                if (callback != null)
                    callback(null, null, false);
            }
        });
    }

    public UserInfo ConvertGSToUserInfo(GameSparks.Core.GSData player)
    {
        UserInfo saveGame = player != null ? new UserInfo() : null;

        if (player != null)
        {
            // A new UserInfo has no values of the old stores yet: the overrides below write into them.
            saveGame.ResetForOnline();
            //MULTIPLAYER EVENTS
            if (player.ContainsKey("multiplayerEvents"))
            {
                var receivedEvents = player.GetGSData("multiplayerEvents").BaseData;

                foreach (var _eventData in receivedEvents)
                {
                    try
                    {
                        UserInfo.MultiplayerEvent _singleEvent = UserInfo.MultiplayerEvent.FromJSON((string)_eventData.Value);
                        saveGame.multiplayerEvents.Add(_eventData.Key, _singleEvent);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            long longLastTimeWrite = player.GetLong("time") ?? 0L;
            double timeMiliseconds = Convert.ToDouble(longLastTimeWrite);
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timeMiliseconds);
            saveGame.SetLastTimeWriteLocalUtc(dt);
            saveGame.SetLastTimeWriteOnlineUtc(dt);
        }


        if (player != null)
        {
            saveGame.OverridePlayerPowerOLD(player.GetInt("playerPower") ?? 0);
            saveGame.OverridePlayerPower(player.GetInt("playerPower") ?? 0);
            saveGame.OverrideXpOLD(player.GetInt("XP") ?? 0);
            saveGame.OverrideXp(player.GetInt("XP") ?? 0);
            saveGame.OverrideLevelOLD(player.GetInt("level") ?? 0);
            saveGame.OverrideLevel(player.GetInt("level") ?? 0);
            saveGame.OverrideFameOLD(player.GetInt("fame") ?? 0);
            saveGame.OverrideFame(player.GetInt("fame") ?? 0);
            saveGame.SetDeviceName(player.GetString("deviceName"));
            saveGame.SetUserName(player.GetString("customUserName"));
            saveGame.SetUserId(player.GetString("playerID"));
            saveGame.SetDivision(player.GetInt("division") ?? 0);
            saveGame.SetCountry(player.GetString("country") ?? string.Empty);
            saveGame.OverridePrestigeOLD(player.GetInt("prestige") ?? 0);
            saveGame.nationality = player.GetString("nationality");

            saveGame.forceMaintenanceUpdate = player.GetBoolean("force") == true;

            saveGame.maintenance = player.GetBoolean("maintenance") == true;
            saveGame.banned = player.GetBoolean("banned") == true;
            saveGame.compatibilityVersion = player.GetInt("compatibilityVersion") ?? 0;

            saveGame.gameDataUploadId = player.GetString("gameDataUploadId") ?? string.Empty;

            saveGame.seasonIndex = player.GetInt("seasonIndex") ?? 0;
            saveGame.multiplayerAttackSeasonIndex = player.GetInt("multiplayerAttackSeasonIndex") ?? 0;
            saveGame.OnLoad();
        }

        return saveGame;
    }

    /// <summary>
    /// Replaces all files...
    /// </summary>
    public void ReplaceFiles(string targetPlayerId, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.ReplaceFiles(targetPlayerId, _onComplete);
    }

    /// <summary>
    /// Get Player Last Seen in the game
    /// </summary>
    public void GetLastSeen(string targetPlayerId, Action<DateTime, GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(DateTime.MinValue, onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.GetLastSeen(targetPlayerId, _onComplete);
    }

    /// <summary>
    /// Get Player creation date on the server.
    /// </summary>
    public void GetCreationDate(Action<DateTime, GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(DateTime.MinValue, onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.GetCreationDate(_onComplete);
    }

    /// <summary>
    /// Change the user name
    /// </summary>
    public void ChangeUserName(string targetPlayerId, string customUserName, Action<bool> callback = null)
    {
        onlineManagerImpl.ChangeUserName(targetPlayerId, customUserName, callback);
    }

    /// <summary>
    /// Bans an user by providing ban informations message
    /// </summary>
    /// <param name="_playerId">ic of the banned Player</param>
    /// <param name="_banReasonKey">localization key for reason select on admin window.</param>
    /// <param name="_banTypeKey">localization key for ban duration select on admin window</param>
    /// <param name="_banMinutes">duration of ban in minutes, zero for permanent</param>
    /// <param name="_OnComplete">callback for operation ended (sucessfull or not).</param>
    public void BanUser(string _playerId, string _banReasonKey, string _banTypeKey, int _banMinutes, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SetUserBan(_playerId, _banReasonKey, _banTypeKey, true, _banMinutes, _OnComplete);
    }

    /// <summary>
    /// Un-bans an user by providing player ID.
    /// </summary>
    /// <param name="_playerId">ic of the banned Player</param>
    /// <param name="_OnComplete">callback for operation ended (sucessfull or not).</param>
    public void UnbanUser(string _playerId, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SetUserBan(_playerId, string.Empty, string.Empty, false, 0, _OnComplete);
    }

    /// <summary>
    /// Gets ban information from a user.
    /// </summary>
    /// <param name="_playerId">ic of the banned Player</param>
    /// <param name="_OnComplete">callback for operation ended (result in a BanInfo instance).</param>
    public void GetUserBanInfo(string _playerId, Action<BanInfo> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(null);
            return;
        }

        onlineManagerImpl.GetUserBan(_playerId, _OnComplete);
    }

    /// <summary>
    /// Deletes a row (String Comparison) from the Collection with a Word (Magic Word is required).
    /// </summary>
    /// <param name="_collectionName">the target document collection </param>
    /// <param name="_fieldName">the field to compare </param>
    /// <param name="_fieldValue">the query target 
    ///     Ex: searching "idempotencyKey", "$oid", "5bc3b6010ad15c00cd9c9b4c"
    /// </param>
    /// <param name="_magicWord">the cheat requires a magic word to execute</param>
    public void DeleteFromCollection(string _collectionName, string _fieldName, string _fieldValue, string _magicWord, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete)
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.DeleteFromCollection(_collectionName, _fieldName, _fieldValue, _magicWord, _OnComplete);
    }

    /// <summary>
    /// Send a device log to the server
    /// </summary>
    public void DeviceLog(string message, Action<bool> callback = null)
    {
        onlineManagerImpl.DeviceLog(message, LogLevel.FATAL, callback);
    }

    /// <summary>
    /// Send a device log to the server with a specific level
    /// </summary>
    public void DeviceLog(string message, LogLevel level, Action<bool> callback = null)
    {
        onlineManagerImpl.DeviceLog(message, level, callback);
    }

    /// <summary>
    /// Upload server game data to collection with CollectionEntry constraint
    /// </summary>
    public void SetCollectionEntry<T>(string _collectionName, string _json, string _entryId, Action<GameSparks.Api.Responses.LogEventResponse> _OnComplete) where T : CollectionEntry, new()
    {
        if (!InternetAvailable)
        {
            if (_OnComplete != null)
                _OnComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SetCollectionEntry<T>(_collectionName, _json, _entryId, _OnComplete);
    }

    /// <summary>
    /// Gets ban information from a user.
    /// </summary>
    /// <param name="_gsData">GSData obtained from a LogEventResponse</param>
    public BanInfo ParseBanInfo(GameSparks.Core.GSData _gsData)
    {
        return onlineManagerImpl.ParseBanInfo(_gsData);
    }

    /// <summary>
    /// Unlinks a device ID associated with an account.<br/>
    /// Meant to be used when the player input on the settings to change his account.
    /// </summary>
    public void UnlinkAccount()
    {
        string currentPrimalID = PrimalUniqueDeviceIdentifier;
        if (currentPrimalID != null)
            GameFSM.gameData.SetNewUniqueDeviceId(PrimalUniqueDeviceIdentifier);
    }

    public void SendOnlineMessage(OnlineMessage _message, Action<GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.SendOnlineMessage(_message, _onComplete);
    }

    public void DismissMessage(OnlineMessage _message, Action<GameSparks.Api.Responses.DismissMessageResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.dismissMessageErrorResponse);
            return;
        }

        onlineManagerImpl.DismissMessage(_message, _onComplete);
    }

    public void GetActiveSinglePlayerAndSeasonEvents<T>(string _collectionName, string[] _completedEventsIds, Action<GameSparks.Api.Responses.LogEventResponse, T[]> _onComplete) where T : CollectionEntry, new()
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse, default(T[]));

            return;
        }

        onlineManagerImpl.GetActiveSinglePlayerAndSeasonEvents<T>(_collectionName, _completedEventsIds, _onComplete);
    }

    public void UploadUserInfo(UserInfo userInfo, Action<GameSparks.Api.Responses.LogEventResponse> _OnRequestCompleted, string maintenancePlayerId = null)
    {
        if (!InternetAvailable)
        {
            if (_OnRequestCompleted != null)
                _OnRequestCompleted(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.UploadUserInfo(userInfo, _OnRequestCompleted, maintenancePlayerId);
    }

    /// <summary>
    /// Uploads the player's info, which carries the multiplayer events just saved (their sync
    /// dates as the caller's format names them).
    /// </summary>
    public void UploadFormattedData(MPEDataPairFormat _format)
    {
        UploadUserInfo(GameFSM.userSaveGame.GetUserInfo(), null);
    }

    public void DownloadUserInfo(Action<UserInfo, bool> _OnRequestCompleted, string playerId = null)
    {
        if (!InternetAvailable)
        {
            if (_OnRequestCompleted != null)
                _OnRequestCompleted(null, false);
            return;
        }

        onlineManagerImpl.DownloadUserInfo(_OnRequestCompleted, playerId);
    }

    public void DeleteUserInfo(string targetPlayerId, Action<GameSparks.Api.Responses.LogEventResponse> _OnRequestCompleted)
    {
        if (!InternetAvailable)
        {
            if (_OnRequestCompleted != null)
                _OnRequestCompleted(onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.DeleteUserInfo(targetPlayerId, _OnRequestCompleted);
    }

    public void GetPlayerCountry(Action<string, GameSparks.Api.Responses.LogEventResponse> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(string.Empty, onlineManagerImpl.logEventErrorResponse);
            return;
        }

        onlineManagerImpl.GetPlayerCountry(_onComplete);
    }

    #region Live Offer

    public void GetEventOffer(OnlineOfferDefinition.TierCategory _tier, Action<GameSparks.Api.Responses.LogEventResponse, OnlineOfferDefinition> _onComplete)
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(onlineManagerImpl.logEventErrorResponse, null);
            return;
        }

        onlineManagerImpl.GetActiveEventOffer(_tier, _onComplete);
    }

    #endregion LiveOffer

    #region _PROPERTIES

    public void GetProperties<T>(string _propertyShortCode, Action<T, GameSparks.Api.Responses.GetPropertyResponse> _onComplete) where T : new()
    {
        if (!InternetAvailable)
        {
            if (_onComplete != null)
                _onComplete(default(T), onlineManagerImpl.getPropertyErrorResponse);
            return;
        }

        onlineManagerImpl.GetProperties<T>(_propertyShortCode, _onComplete);
    }

    #endregion //_PROPERTIES

    #endregion //GAME_SPARKS_USE


    #region EVENTS

    public void OnConnectionLost()
    {
        if (OnInternetConnectionLost != null)
        {
            OnInternetConnectionLost();
        }
    }

    public void OnConnectionFound()
    {
        if (OnInternetConnectionFound != null)
        {
            OnInternetConnectionFound();
        }
    }

    #endregion EVENTS

    #region Clans

    /// <summary>
    /// Creates a Clan
    /// </summary>
    public void CreateClan(string teamName, string description, string bannerBase64, bool isOpen, int minFame, string language, Action<string, bool> callback = null)
    {
        onlineManagerImpl.CreateClan(teamName, description, bannerBase64, isOpen, minFame, language, callback);
    }

    public void CreateClan(string teamName, Action<string, bool> callback = null)
    {
        onlineManagerImpl.CreateClan(teamName, null, string.Empty, true, 0, string.Empty, callback);
    }

    /// <summary>
    /// Join a specific Team
    /// </summary>
    public void JoinClan(string teamId, Action<bool, string> callback = null)
    {
        onlineManagerImpl.JoinClan(teamId, callback);
    }

    /// <summary>
    /// Decline invitation to Team
    /// </summary>
    public void LeaveClan(string teamId, Action<bool> callback = null)
    {
        onlineManagerImpl.LeaveClan(teamId, callback);
    }

    /// <summary>
    /// Force a player to leave a specific Team (team Owner must be who started this method).
    /// </summary>
    public void KickPlayerFromClan(string teamId, string targetPlayerId, Action<bool> callback = null)
    {
        onlineManagerImpl.KickPlayerFromClan(teamId, targetPlayerId, callback);
    }

    /// <summary>
    /// Change an user role in a Team.
    /// </summary>
    public void SetClanRole(string teamId, string targetPlayerId, ClanRole roleEnum, Action<bool> callback = null)
    {
        onlineManagerImpl.SetClanRole(teamId, targetPlayerId, roleEnum, callback);
    }

    /// <summary>
    /// Leaves a Team.
    /// </summary>
    public void DropClan(string teamId, Action<bool> callback = null)
    {
        onlineManagerImpl.DropClan(teamId, callback);
    }

    /// <summary>
    /// Makes target user owner of this team.
    /// </summary>
    /// <param name="leaveClanOnSuccess">If the executor should leave this team in the same call.</param>
    public void MigrateClanMaster(string teamId, string targetPlayerId, bool leaveClanOnSuccess, Action<bool> callback = null)
    {
        onlineManagerImpl.MigrateClanMaster(teamId, targetPlayerId, leaveClanOnSuccess, callback);
    }

    /// <summary>
    /// Change the name of a specific team (User running the method must be the master of this team).
    /// </summary>
    public void ModifyClanData(string teamId, string teamName, string description, string bannerBase64, bool isOpen, int minFame, string language, Action<bool> callback = null)
    {
        onlineManagerImpl.ModifyClanData(teamId, teamName, description, bannerBase64, isOpen, minFame, language, callback);
    }

    /// <summary>
    /// Lets you retrieive the team information. Add the responseTransformer to convert the response without the need to manually parse.
    /// </summary>
    public void GetMyClan(Action<Clan, bool> callback = null)
    {
        onlineManagerImpl.GetMyClan(0, callback);
    }

    /// <summary>
    /// Lets you retrieive the team information. Add the responseTransformer to convert the response without the need to manually parse.
    /// </summary>
    public void GetMyClan(long lastEventSeen, Action<Clan, bool> callback = null)
    {
        onlineManagerImpl.GetMyClan(lastEventSeen, callback);
    }

    /// <summary>
    /// Lets you search for teams by their name and the amount of members they have.
    /// </summary>
    public void FindClan(string nameFilter, int pageSize, int skip, bool includePrivate, Action<List<Clan>, bool> callback = null)
    {
        onlineManagerImpl.FindClans(nameFilter, pageSize, skip, includePrivate, callback);
    }

    public void FindClanById(string teamId, Action<List<Clan>, bool> callback = null)
    {
        onlineManagerImpl.FindClanById(teamId, callback);
    }

    /// <summary>
    /// Lets you list Teams in order of CurrentLeagueScore (best league) to Fame (low league)
    /// </summary>
    public void GetClanLeaderboard(string teamId, int pageSize, Action<List<Clan>, int, bool> callback = null, string shortCode = null)
    {
        if (Clan.HasClan && Clan.Current.quarantine)
        {
            onlineManagerImpl.GetClanLeaderboardQuarantine(teamId, pageSize, callback);
        }
        else
        {
            onlineManagerImpl.GetClanLeaderboard(teamId, pageSize, callback, shortCode);
        }
    }

    /// <summary>
    /// Adds a text chat message to the team chat room.
    /// </summary>
    public void SendClanChat(string teamId, string message, Action<bool> callback = null)
    {
        onlineManagerImpl.SendClanChat(teamId, message, callback);
    }


    /// <summary>
    /// Deletes a message
    /// </summary>
    public void DeleteClanChat(string teamId, string messageId, Action<bool> callback = null)
    {
        onlineManagerImpl.DeleteClanChat(teamId, messageId, callback);
    }


    /// <summary>
    /// Lets you retrieve the Team chat messages.
    /// </summary>
    public void GetClanChat(string teamId, int pageSize, Action<List<ClanMessage>, bool> callback = null)
    {
        onlineManagerImpl.GetClanChat(teamId, pageSize, callback);
    }

    /// <summary>
    /// Lets you subscribe to the clan chat events.
    /// </summary>
    public void AddClanChatCallback(Action<ClanMessage> callback)
    {
        onlineManagerImpl.AddClanChatCallback(callback);
    }

    /// <summary>
    /// Unsubscribes from the chat events.
    /// </summary>
    public void RemoveClanChatCallback(Action<ClanMessage> callback)
    {
        onlineManagerImpl.RemoveClanChatCallback(callback);
    }

    public void AddUnseenClanChatCallback(Action callback)
    {
        onlineManagerImpl.AddUnseenClanChatCallback(callback);
    }

    public void RemoveUnseenClanChatCallback(Action callback)
    {
        onlineManagerImpl.RemoveUnseenClanChatCallback(callback);
    }


    public void JoinRequestAccepted(string teamId, string targetPlayerId, string messageId, string additional, Action<bool, string> callback = null)
    {
        onlineManagerImpl.JoinRequestAccepted(teamId, targetPlayerId, messageId, additional, callback);
    }

    public void JoinRequestRejected(string teamId, string targetPlayerId, string messageId, string additional, Action<bool> callback = null)
    {
        onlineManagerImpl.JoinRequestRejected(teamId, targetPlayerId, messageId, additional, callback);
    }

    public void RequestOrbs(string teamId, string customMessage, int totalRequested, Action<bool, string> callback = null)
    {
        onlineManagerImpl.RequestOrbs(teamId, customMessage, totalRequested, 0, callback);
    }

    public void RequestOrbs(string teamId, string customMessage, int totalRequested, int cooldownMins, Action<bool, string> callback = null)
    {
        onlineManagerImpl.RequestOrbs(teamId, customMessage, totalRequested, cooldownMins, callback);
    }

    public void GetMyOrbDonations(string teamId, string targetPlayerId, Action<int, bool> callback = null)
    {
        onlineManagerImpl.GetMyOrbDonations(teamId, targetPlayerId, callback);
    }

    public void DonateOrbs(string teamId, string targetPlayerId, string messageId, OrbManager.OrbColor orbColor, int orbsDonated, Action<int, bool> callback = null)
    {
        onlineManagerImpl.DonateOrbs(teamId, targetPlayerId, messageId, orbColor, orbsDonated, 0, callback);
    }

    public void DonateOrbs(string teamId, string targetPlayerId, string messageId, OrbManager.OrbColor orbColor, int orbsDonated, int maxDonations, Action<int, bool> callback = null)
    {
        onlineManagerImpl.DonateOrbs(teamId, targetPlayerId, messageId, orbColor, orbsDonated, maxDonations, callback);
    }

    public void DeleteOrbRequest(string teamId, string messageId, Action<bool> callback = null)
    {
        onlineManagerImpl.DeleteOrbRequest(teamId, messageId, callback);
    }

    public void ResetMyOrbRequests(Action<bool> callback = null)
    {
        onlineManagerImpl.ResetMyOrbRequests(callback);
    }

    public void AddRecievedOrbsCallback(Action<OrbDonation> callback)
    {
        onlineManagerImpl.AddRecievedOrbsCallback(callback);
    }

    public void RemoveRecievedOrbsCallback(Action<OrbDonation> callback)
    {
        onlineManagerImpl.RemoveRecievedOrbsCallback(callback);
    }

    public void UpdateChatLastSeenDate(Action<bool> callback = null)
    {
        onlineManagerImpl.UpdateChatLastSeenDate(callback);
    }
    #endregion

    #region ClanWars

    public void ClanWarsFindAMatch(string teamId, Action<bool, bool, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsFindAMatch(teamId, 0, callback);
    }

    public void ClanWarsFindAMatch(string teamId, int maxPowerDelta, Action<bool, bool, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsFindAMatch(teamId, maxPowerDelta, callback);
    }

    public void ClanWarsMatchmakeById(string teamId, string targetTeamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsMatchmakeById(teamId, targetTeamId, callback);
    }

    public void ClanWarsCancelMatchmaking(string teamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsCancelMatchmaking(teamId, callback);
    }

    public void ClanWarsGetDetails(string teamId, long lastEventSeen, Action<ClanWarDetails, bool, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetDetails(teamId, lastEventSeen, callback);
    }

    public void ClanWarsGetArenaDetails(string teamId, int arenaIndex, long lastEventSeen, Action<ClanWarDetails.WarArenaData, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetArenaDetails(teamId, arenaIndex, lastEventSeen, callback);
    }

    public void ClanWarsGetArenaDetails(string teamId, int arenaIndex, Action<ClanWarDetails.WarArenaData, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetArenaDetails(teamId, arenaIndex, 0, callback);
    }

    public void ClanWarsGetParticipationDetails(string teamId, long lastEventSeen, Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetParticipationDetails(teamId, lastEventSeen, callback);
    }

    public void ClanWarsGetParticipationDetails(string teamId, Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetParticipationDetails(teamId, 0, callback);
    }

    public void ClanWarsGetMatchHistory(string teamId, int entryCount, int offset, Action<List<ClanWarHistory>, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetMatchHistory(teamId, entryCount, offset, callback);
    }

    public void ClanWarsGetMatchHistory(string teamId, Action<List<ClanWarHistory>, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGetMatchHistory(teamId, 10, 0, callback);
    }

    public void ClanWarsAttackStarted(string teamId, int arenaIndex, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsAttackStarted(teamId, arenaIndex, callback);
    }

    public void ClanWarsPostAttackResult(string teamId, int points, int arenaIndex, Action<int, DateTime, bool, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsPostAttackResult(teamId, points, arenaIndex, -1, -1, -1, callback);
    }

    public void ClanWarsPostAttackResult(string teamId, int points, int arenaIndex, int reward1, int reward2, int reward3, Action<int, DateTime, bool, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsPostAttackResult(teamId, points, arenaIndex, reward1, reward2, reward3, callback);
    }

    public void ClanWarsSetupMatch(string teamId, int compatVersion, int tier, int deadZone, int clamp, List<ClanWarArenaConfig> arenas, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsSetupMatch(teamId, compatVersion, tier, deadZone, clamp, arenas, callback);
    }

    public void ClanWarsSetupMatch(string teamId, int compatVersion, int tier, List<ClanWarArenaConfig> arenas = null, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsSetupMatch(teamId, compatVersion, tier, 10, 50, arenas, callback);
    }

    public void ClanWarsFindEnemyPlayers(string teamId, int playerPower, int maxPowerDelta, Action<List<ClanWarDetails.WarPlayer>, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsFindEnemyPlayers(teamId, playerPower, maxPowerDelta, callback);
    }

    public void ClanWarsFindEnemyPlayers(string teamId, Action<List<ClanWarDetails.WarPlayer>, bool> callback = null)
    {
        onlineManagerImpl.ClanWarsFindEnemyPlayers(teamId, 0, 0, callback);
    }

    public void ClanWarsGiveOrder(string teamId, int orderType, int targetIndex, string extraData, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGiveOrder(teamId, orderType, targetIndex, extraData, callback);
    }

    public void ClanWarsGiveOrder(string teamId, int targetIndex, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsGiveOrder(teamId, 0, targetIndex, null, callback);
    }

    public void ClanWarsEndClanWar(string ownerTeamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsEndClanWar(ownerTeamId, false, callback);
    }

    public void ClanWarsEndClanWar(string ownerTeamId, bool force, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsEndClanWar(ownerTeamId, force, callback);
    }

    public void ClanWarsHeartbeat(string ownerTeamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsHeartbeat(ownerTeamId, false, callback);
    }

    public void ClanWarsHeartbeat(string ownerTeamId, bool force, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsHeartbeat(ownerTeamId, force, callback);
    }

    public void ClanWarsSkipPreview(string teamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsSkipPreview(teamId, callback);
    }

    public void ClanWarsSkipWar(string teamId, Action<bool> callback = null)
    {
        onlineManagerImpl.ClanWarsSkipWar(teamId, callback);
    }

    public void ClanWarsRecieveOrderPush(bool subscribe, Action<bool> callback = null)
    {
        SetPushSuscriptionState("orderPush", subscribe, callback);
    }

    public void ClanWarsIsSubscribedToOrderPush(Action<bool, bool> callback = null)
    {
        GetPushSubscriptionState("orderPush", callback);
    }

    public void DebugSetFameAndPower(int fame, int playerPower, Action<bool> callback = null)
    {
        onlineManagerImpl.DebugSetFameAndPower(fame, playerPower, callback);
    }

    public void AddArenaStateChangeCallback(Action<int, int, float, float> callback)
    {
        onlineManagerImpl.AddArenaStateChangeCallback(callback);
    }

    public void RemoveArenaStateChangeCallback(Action<int, int, float, float> callback)
    {
        onlineManagerImpl.RemoveArenaStateChangeCallback(callback);
    }

    public void AddClanWarConfigChangeCallback(Action callback)
    {
        onlineManagerImpl.AddClanWarConfigChangeCallback(callback);
    }

    public void RemoveClanWarConfigChangeCallback(Action callback)
    {
        onlineManagerImpl.RemoveClanWarConfigChangeCallback(callback);
    }

    public void AddClanWarOrderCallback(Action<ClanWarDetails.WarOrder> callback)
    {
        onlineManagerImpl.AddClanWarOrderCallback(callback);
    }

    public void RemoveClanWarOrderCallback(Action<ClanWarDetails.WarOrder> callback)
    {
        onlineManagerImpl.RemoveClanWarOrderCallback(callback);
    }

    #endregion

    #region ServerTools

    public void GetLastLeaderboard(string shortCode, string countryCode = null, Action<List<string>, bool> callback = null)
    {
        onlineManagerImpl.GetLastLeaderboard(shortCode, countryCode, callback);
    }

    public void SaveSnapshot(string base64, Action<bool> callback = null)
    {
        UserInfo userInfo = GameFSM.userSaveGame.GetUserInfo();
        int cityLevel = GameFSM.gameData.GetHqLevel();
        int fame = userInfo.GetFame(false);
        int prestige = userInfo.GetPrestige(false);
        int power = userInfo.GetPlayerPower(false);
        int level = userInfo.GetLevel(false);
        int progress = GameFSM.gameData.GetProgressValue();

        onlineManagerImpl.SaveSnapshot(base64, cityLevel, fame, prestige, power, progress, level, callback);
    }

    public void SendRecoverySnapshot(string targetPlayerId, string base64, int level, int fame, int prestige, int power, int progress, int cityLevel, long timestamp, Action<bool> callback = null)
    {
        onlineManagerImpl.SendRecoverySnapshot(targetPlayerId, base64, level, fame, prestige, power, progress, cityLevel, timestamp, callback);
    }

    public void GetRecoveryData(string targetPlayerId, Action<List<OnlineMessageRecoveryData>, bool> callback = null)
    {
        onlineManagerImpl.GetRecoveryData(targetPlayerId, 10, 0, callback);
    }

    public void SetDataVersion(string dataType, int version, bool autoIncrement, Action<int, bool> callback = null)
    {
        onlineManagerImpl.SetDataVersion(dataType, version, autoIncrement, callback);
    }

    public void SetDataVersion(string dataType, bool autoIncrement, Action<int, bool> callback = null)
    {
        onlineManagerImpl.SetDataVersion(dataType, 0, autoIncrement, callback);
    }

    public void SendTestEvent(Action<bool> callback = null)
    {
        onlineManagerImpl.SendTestEvent(callback);
    }

    #endregion

    #region Localization

    public void UploadLocalizationDelta(string base64, Action<bool> callback = null)
    {
        onlineManagerImpl.UploadLocalizationDelta(base64, callback);
    }

    public void DownloadLocalizationDelta(Action<string, bool> callback = null)
    {
        onlineManagerImpl.DownloadLocalizationDelta(callback);
    }

    #endregion

    #region Debug

    public void SendDebugLog(string message, Action<bool> callback = null)
    {
        SendDebugLog(message, null, null, callback);
    }

    public void SendDebugLog(string message, string type, Action<bool> callback = null)
    {
        SendDebugLog(message, type, null, callback);
    }

    public void SendDebugLog(string message, string type, string clanId, Action<bool> callback = null)
    {
        if (clanId == null && Clan.HasClan && Clan.Current != null)
        {
            clanId = Clan.Current.teamId;
        }
        onlineManagerImpl.SendDebugLog(message, type, clanId, callback);
    }

    #endregion

    #region Shard Logic

    public void FindShard(Action<bool> callback = null)
    {
        onlineManagerImpl.FindShard(callback);
    }

    public void GetShard(Action<List<ShardRowData>, ShardData, MultiplayerErrorType> callback = null)
    {
        onlineManagerImpl.GetShard(callback);
    }

    public void GetShardSeasonResult(Action<int, int, bool> callback = null)
    {
        onlineManagerImpl.GetShardSeasonResult(callback);
    }

    public void PostToShard(int pointsToAdd, int currentFame, Action<bool> callback = null)
    {
        onlineManagerImpl.PostToShard(pointsToAdd, currentFame, callback);
    }

    public void SetElo(int elo, Action<bool> callback = null)
    {
        onlineManagerImpl.SetElo(elo, callback);
    }

    public void EndShardNow(Action<bool> callback = null)
    {
        onlineManagerImpl.EndShardNow(callback);
    }

    #endregion
}
