/*
 * This partial class is a Unity singleton that wraps the GameSparks SDK for login, registration,
 * push registration and leaderboard calls. Awake keeps the first instance alive across scene loads
 * and prebuilds canned error responses. Init must then be called to initialise the scene's
 * GameSparksUnity component, relay SDK availability and authentication through the static events,
 * and route server script messages to their listeners. Each request method checks onlineActivated
 * and GS.Available; if both hold it sends the request and hands the SDK response to the caller's
 * callback, otherwise it calls the callback straight away with a prebuilt error response, false or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;


public partial class GameSparksManager : MonoBehaviour
{
    public delegate void LoggedOut();
    /// <summary>
    /// Called when the adapter is log out.
    /// </summary>
    public static event LoggedOut OnLoggedOut;

    public delegate void Authenticated(string _response);
    /// <summary>
    /// Called when the adapter is logged in.
    /// </summary>
    public static event Authenticated OnAuthenticated;


    /// <summary>
    /// OnAvailable and OnAuthenticated are static, so subscribers outlive scene changes along with
    /// the surviving instance until OnDestroy clears them.
    /// </summary>
    public delegate void AvailableHandler(bool _isAvailable);
    /// <summary>
    /// Called when the framework is available.
    /// </summary>
    public static event AvailableHandler OnAvailable;

    public void Awake()
    {
        // A second manager, for example from a scene that is loaded again, destroys its own
        // GameObject and returns before it can overwrite _instance or the canned responses.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        // Only the first instance reaches this point and is kept across scene loads.
        DontDestroyOnLoad(gameObject);

        Dictionary<string, object> dic;
        GSData gsdata;

        // The canned payload has the shape {"error": {"message": "..."}}, and every error response
        // built below shares this one GSData.
        dic = new Dictionary<string, object>();
        dic.Add("message", "Online is not activated or GS is not available");
        gsdata = new GSData(dic);

        Dictionary<string, object> resp = new Dictionary<string, object>();
        resp.Add("error", gsdata);
        gsdata = new GSData(resp);


        authenticateErrorResponse = new ServerTimedAuthenticationResponse(gsdata);
        registrationErrorResponse = new RegistrationResponse(gsdata);

        dismissMessageErrorResponse = new DismissMessageResponse(gsdata);
        uploadCompleteErrorMessage = new UploadCompleteMessage(gsdata);
        getUploadErrorResponse = new GetUploadedResponse(gsdata);
        logEventErrorResponse = new LogEventResponse(gsdata);
        getPropertyErrorResponse = new GetPropertyResponse(gsdata);
        // This success response has no "error" entry because its GSData is empty.
        logEventOkResponse = new LogEventResponse(new GSData());

        pushRegistrationErrorResponse = new PushRegistrationResponse(gsdata);
    }

    ///////////////////////////BEGIN INIT//////////////////////////////////
    public void Init()
    {
        // If the scene has no GameSparksUnity, Init returns here, so no SDK event or
        // script-message listener is hooked up.
        gameSparksUnity = FindObjectOfType<GameSparksUnity>();
        if (gameSparksUnity != null)
        {
            gameSparksUnity.Init();
        }
        else
            return;

        // Removing the handlers before adding them means repeated Init calls leave one
        // subscription each, so each SDK event is raised once and not once per Init call.
        GS.GameSparksAuthenticated -= OnGameSparksAuthenticated;
        GS.GameSparksAvailable -= OnGameSparksAvailable;
        GS.GameSparksAuthenticated += OnGameSparksAuthenticated;
        GS.GameSparksAvailable += OnGameSparksAvailable;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("message", "Online is not activated or GS is not available");


        GSData gsdata = new GSData(dic);

        Dictionary<string, object> resp = new Dictionary<string, object>();
        resp.Add("error", gsdata);
        gsdata = new GSData(resp);
        

        // This rebuilds authenticateErrorResponse with the same payload that Awake uses.
        authenticateErrorResponse = new ServerTimedAuthenticationResponse(gsdata);
        
        // Listeners are set with "=", which replaces any handler already there. The banned, online
        // push, online no-push and match-finished messages all share RecievedOnlineMessage.
        TeamChatMessage.Listener = TeamChatListener;
        ScriptMessage_CHAT_DELETED.Listener = ChatDeletedListener;
        ScriptMessage_BANNED_MESSAGE.Listener = RecievedOnlineMessage;
        ScriptMessage_ONLINE_MESSAGE_PUSH.Listener = RecievedOnlineMessage;
        ScriptMessage_ONLINE_MESSAGE_NO_PUSH.Listener = RecievedOnlineMessage;
        ScriptMessage_MATCH_FINISHED.Listener = RecievedOnlineMessage;
        ScriptMessage_CLAN_WAR_EVENT.Listener = RecievedClanWarEvent;
        ScriptMessage_ORBS_DONATED.Listener = RecievedOrbsListener;
    }

    /// <summary>
    /// The SDK events are attached again only by another Init call.
    /// </summary>
    private void OnDisable()
    {
        GS.GameSparksAuthenticated -= OnGameSparksAuthenticated;
        GS.GameSparksAvailable -= OnGameSparksAvailable;
    }

    private void OnDestroy()
    {
        // A duplicate destroyed in Awake is not _instance, so it returns here and leaves the live
        // instance's subscribers and listeners in place.
        if (_instance != this)
            return;
        // Setting the static events to null drops every outside subscriber at once.
        OnAuthenticated = null;
        OnAvailable = null;
        OnLoggedOut = null;
        TeamChatMessage.Listener -= TeamChatListener;
        ScriptMessage_CHAT_DELETED.Listener -= ChatDeletedListener;
        ScriptMessage_BANNED_MESSAGE.Listener -= RecievedOnlineMessage;
        ScriptMessage_ONLINE_MESSAGE_PUSH.Listener -= RecievedOnlineMessage;
        ScriptMessage_ONLINE_MESSAGE_NO_PUSH.Listener -= RecievedOnlineMessage;
        ScriptMessage_MATCH_FINISHED.Listener -= RecievedOnlineMessage;
        ScriptMessage_CLAN_WAR_EVENT.Listener -= RecievedClanWarEvent;
        ScriptMessage_ORBS_DONATED.Listener -= RecievedOrbsListener;
    }

    /// <summary>
    /// Both properties read the SDK state directly and ignore onlineActivated.
    /// </summary>
    public bool IsAvailable { get { return GS.Available; } }
    public bool IsLogged { get { return GS.Authenticated; } }

    public void Register(string uniqueUserId, string displayName, string password, GSRequestData gsData, System.Action<RegistrationResponse> _OnRegistrationResponse)
    {
        // When offline, the callback runs synchronously with registrationErrorResponse. A null
        // callback means the response is dropped.
        if (onlineActivated && GS.Available)
        {
            new GameSparks.Api.Requests.RegistrationRequest().SetUserName(uniqueUserId).SetDisplayName(displayName).SetPassword(password).SetScriptData(gsData).Send((_response) =>
            {
                if (_OnRegistrationResponse != null)
                    _OnRegistrationResponse(_response);
            });
        }
        else if (_OnRegistrationResponse != null)
        {
            _OnRegistrationResponse(registrationErrorResponse);
        }
    }

    public void AuthenticateWithUsernamePassword(string username, string password, System.Action<ServerTimedAuthenticationResponse> _OnAuthenticationResponse)
    {
        if (onlineActivated && GS.Available)
        {
            Dictionary<string, object> gsData = new Dictionary<string, object>();
            // The public overload adds the device id from GameFSM, the device name and the
            // platform as script data, then hands over to the protected overload, which checks
            // availability again.
            gsData.Add("deviceId", GameFSM.Instance.DeviceUniqueIdentifier);
            gsData.Add("deviceName", SystemInfo.deviceName);
            gsData.Add("devicePlatform", Application.platform);
            AuthenticateWithUsernamePassword(username, password, gsData, _OnAuthenticationResponse);
            
        }
        else if (_OnAuthenticationResponse != null)
        {
            _OnAuthenticationResponse(authenticateErrorResponse);
        }
    }

    protected void AuthenticateWithUsernamePassword(string username, string password, Dictionary<string, object> scriptDataDictionary, System.Action<ServerTimedAuthenticationResponse> _OnAuthenticationResponse)
    {
        if (onlineActivated && GS.Available)
        {
            // The dictionary is wrapped in GSData and then in GSRequestData because SetScriptData
            // takes a GSRequestData.
            GSData scriptData = new GSData(scriptDataDictionary);
            GSRequestData gSRequestData = new GSRequestData(scriptData);
            new GameSparks.Api.Requests.AuthenticationRequest().SetUserName(username).SetScriptData(gSRequestData).SetPassword(password).Send((_response) =>
            {
                ServerTimedAuthenticationResponse _serverTimedAuthenticationResponse;
                // The response's data is wrapped so callers get the
                // ServerTimedAuthenticationResponse type.
                _serverTimedAuthenticationResponse = new ServerTimedAuthenticationResponse(_response.BaseData);
                
                if (_OnAuthenticationResponse != null)
                    _OnAuthenticationResponse(_serverTimedAuthenticationResponse);
            });
        }
        else
        {
            _OnAuthenticationResponse(authenticateErrorResponse);
        }
    }

    public void GameSparksFacebookLogin(System.Action<ServerTimedAuthenticationResponse> _OnCompleted)
    {
        // Facebook login needs both FB.IsLoggedIn and a non-null current access token. If either
        // fails, the caller gets the same authenticateErrorResponse as in the offline case.
        bool Facebook_IsLoggedIn = false;
        bool Facebook_AccesTokenOK = false;
        Facebook_IsLoggedIn = Facebook.Unity.FB.IsLoggedIn;
        Facebook_AccesTokenOK = Facebook.Unity.AccessToken.CurrentAccessToken != null;

        if (Facebook_IsLoggedIn && Facebook_AccesTokenOK)
        {
            if (onlineActivated && GS.Available)
            {
                Dictionary<string, object> gsInfo = new Dictionary<string, object>();
                gsInfo["deviceId"] = GameFSM.Instance.DeviceUniqueIdentifier;
                gsInfo["deviceName"] = SystemInfo.deviceName;
                gsInfo["devicePlatform"] = Application.platform;

                string accessToken = null;
                accessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;


                GSRequestData gSRequestData = new GSRequestData(gsInfo);
                // The flags ask GameSparks to switch to a player already linked to this Facebook
                // account where possible, and otherwise to link the account to the current player.
                // The response data is rewrapped as ServerTimedAuthenticationResponse to match the
                // login callback type.
                new GameSparks.Api.Requests.FacebookConnectRequest().SetSwitchIfPossible(true).SetScriptData(gSRequestData).SetDoNotLinkToCurrentPlayer(false).SetAccessToken(accessToken).Send((_response) =>
                { 
                    if (_OnCompleted != null)
                        _OnCompleted(new ServerTimedAuthenticationResponse(_response.BaseData));
                });
            }
            else
            {
                if (_OnCompleted != null)
                {
                    _OnCompleted(authenticateErrorResponse);
                }
            }
        }
        else
        {
            if (_OnCompleted != null)
            {
                _OnCompleted(authenticateErrorResponse);
            }

        }
    }

    public void GameSparksFacebookDisconnect(System.Action<SocialDisconnectResponse> _OnCompleted)
    {
        // Unlike the other requests, this one is sent without checking onlineActivated or
        // GS.Available, using the system id "FB".
        new SocialDisconnectRequest().SetSystemId("FB").Send((_response) =>
        {
            if (_OnCompleted != null)
                _OnCompleted(_response);
        });
    }

    public void Disconnect()
    {
        // The component's alreadtInitialized flag is cleared before GS.Disconnect is called.
        if (gameSparksUnity != null)
            gameSparksUnity.alreadtInitialized = false;
        GS.Disconnect();
    }

    public void Logout()
    {
        // Logout only calls GS.Reset; nothing here raises OnLoggedOut.
        GS.Reset();
    }

    public void InitializePushNotifications(string token, System.Action<PushRegistrationResponse> _onComplete)
    {
        // A null token also takes the error path, so the request is sent only with a token, while
        // online and while GS is available. The device OS is sent as "FCM".
        if (onlineActivated && GS.Available && token != null)
        {
            new PushRegistrationRequest().SetPushId(token).SetDeviceOS("FCM").Send((_response) =>
            {
               
                if (_onComplete != null)
                    _onComplete(_response);

            });
        }
        else
        {
            if (_onComplete != null)
                _onComplete(pushRegistrationErrorResponse);
        }
    }

    /// <summary>
    /// Calling when authentication complete from GS plugin.
    /// </summary>
    /// <param name="_response">The response.</param>
    public void OnGameSparksAuthenticated(string _response)
    {
        if (OnAuthenticated != null)
            OnAuthenticated(_response);
    }

    public void OnGameSparksAvailable(bool _isAvailable)
    {
        if (OnAvailable != null)
            OnAvailable(_isAvailable);
    }

    public void UpdateLeaderboardScore(int _score1, int _score2, string _requestKey, Action<bool> _OnCompleted)
    {
        if (onlineActivated && GS.Available)
        {

            Dictionary<string, object> requestData = new Dictionary<string, object>();
            // The event request is built by hand. For example, UpdateLeaderboardScore(120, 3, key,
            // cb) sends {"@class":".LogEventRequest","eventKey":mapped
            // key,"SCORE1":120,"SCORE2":3}, and cb gets true only if the response has no errors.
            _requestKey = GetQuarantineKeyIfRequired(_requestKey);
            requestData.Add("@class", ".LogEventRequest");
            requestData.Add("eventKey", _requestKey);
            requestData.Add("SCORE1", _score1);
            requestData.Add("SCORE2", _score2);

            GSRequest req = new GSRequest(requestData);
            // The callback reduces the SDK response to a bool, so callers cannot see the error
            // details.
            req.SetCallback((response) =>
            {
                if (_OnCompleted != null)
                {
                    _OnCompleted(response.HasErrors == false);
                }
            });
            GS.Send(req);
        }
        else
        {
            if (_OnCompleted != null)
                _OnCompleted(false);
        }

    }

    public void UpdateLeaderboardLocalScore(int _score1, int _score2, string _country, string _requestKey, Action<bool> _OnCompleted)
    {
        // The key is mapped before the availability check here, which makes no difference offline
        // because the false path never uses it.
        _requestKey = GetQuarantineKeyIfRequired(_requestKey);
        if (onlineActivated && GS.Available)
        {
            Dictionary<string, object> requestData = new Dictionary<string, object>();
            requestData.Add("@class", ".LogEventRequest");
            requestData.Add("eventKey", _requestKey);
            requestData.Add("SCORE1", _score1);
            requestData.Add("SCORE2", _score2);
            // This differs from UpdateLeaderboardScore only by the extra COUNTRY attribute sent
            // with the same event key mapping.
            requestData.Add("COUNTRY", _country);
            GSRequest req = new GSRequest(requestData);
            req.SetCallback((response) =>
            {
                if (_OnCompleted != null)
                {
                    _OnCompleted(response.HasErrors == false);
                }
            });
            GS.Send(req);
        }
        else
        {
            if (_OnCompleted != null)
                _OnCompleted(false);
        }
    }

    public void DeleteEntryFromLeaderboard(string _targetPlayerId, string _leaderboardId, Action<LogEventResponse> _onCompleted)
    {
        // The mapped leaderboard id is passed to the request. When offline, the caller gets
        // logEventErrorResponse.
        _leaderboardId = GetQuarantineKeyIfRequired(_leaderboardId);
        if (onlineActivated && GS.Available)
        {
            new LogEventRequest_DELETE_LEADERBOARD_ENTRY().Set_targetPlayerId(_targetPlayerId).Set_leaderboardId(_leaderboardId).Send((_response) =>
            {
                if (_onCompleted != null)
                    _onCompleted(_response);
            });
        }
        else
        {
            if (_onCompleted != null)
                _onCompleted(logEventErrorResponse);
        }
    }

    public void MatchmakingRetrievePlayerByDifficulty(string _eventId, int _matchmakingValue, int _playerFame, int _numResults, bool filterOnlinePlayers, bool _useShield, Action<List<LeaderboardPlayerInfo>> _onFinished)
    {
        // The quarantine board is asked for when the player is quarantined.
        _eventId = GetQuarantineKeyIfRequired(_eventId);
        if (onlineActivated && GS.Available)
        {
            // The SDK setter takes a long, so true is sent as 1 and false as 0.
            long useShield = _useShield ? 1 : 0;
            // filterOnlinePlayers is not sent with this request.
            new LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST().Set_lbShortCode(_eventId).Set_numResults(_numResults).Set_matchmakingPower(_matchmakingValue).Set_playerFame(_playerFame).Set_useShield(useShield).Send((_response) =>
            {
                // On success or error the callback always gets a list. A response with errors, or
                // a success where GetPlayers returns null, gives an empty list. A null list
                // happens only on the offline path, when no request was sent.
                List<LeaderboardPlayerInfo> _playerInfos = null;
                if (!_response.HasErrors)
                {
                    // GetPlayers is given the mapped _eventId, the same short code the request
                    // used.
                    _playerInfos = LeaderboardPlayerInfo.GetPlayers(_eventId, _response);
                }
                if (_playerInfos == null)
                {
                    _playerInfos = new List<LeaderboardPlayerInfo>();
                }
                _onFinished?.Invoke(_playerInfos);
            });
        }
        else
        {
            _onFinished?.Invoke(null);
        }
    }
}
