using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Login type of the current session.
/// </summary>
public enum LoginTypeEnum
{
    None,
    Facebook,
    UserPass
}

public partial class GFFOnlineManager : MonoBehaviour
{
    /// <summary>
    /// Result of a first login: succeeded, user switched, new player, user id, force data check, maintenance, banned.
    /// </summary>
    public delegate void OnAuthenticatedDelegated(bool _loginResult, bool _userSwitched, bool _newUser, string _userId, bool _forceDataCheck, bool _maintenance, bool _banned);

    public class LoggedPlayer
    {
        public string id;
    }

    const float GS_TIMEOUT = 10f;

    static GFFOnlineManager instance;

    [HideInInspector]
    public InternetConnectionChecker internetConnectionChecker;

    GameSparksManager onlineManagerImpl;

    bool onlineActivated = true;

    LoginTypeEnum loginType = LoginTypeEnum.None;

    GameSparks.Api.Responses.GetUploadedResponse uploadedResponseError;

    /// <summary>
    /// Scenes that run against the live server; any other scene uses the preview server in the editor or with the developer menu.
    /// </summary>
    public List<string> scensCanBeInLiveServer = new List<string>();

    public SaveGameConflictWindow conflictWindow;

    public SaveGameSocialConflictWindow socialConflictWindow;

    public ConcurrentLoginConflictWindow concurrentLoginConflictWindow;

    /// <summary>
    /// Why the last first login failed (null when it succeeded).
    /// </summary>
    public string lastOnlineCheckResult;

    public LoggedPlayer m_CurrentLoggedPlayer = new LoggedPlayer();

    OnAuthenticatedDelegated pendingFirstAuthentication;

    int firstAuthenticationId;

    /// <summary>
    /// First login of a session: with Facebook when already logged in there, else (or when that fails) with the device account.
    /// The callback is called once; ForceFail ends a login that takes too long.
    /// </summary>
    public void FirstAuthentication(bool _skipFacebook, string _previousUserId, bool _loggedInFacebook, OnAuthenticatedDelegated _OnAuthenticated, string _callbackId = null)
    {
        lastOnlineCheckResult = null;
        pendingFirstAuthentication = _OnAuthenticated;
        int authenticationId = ++firstAuthenticationId;

        OnAuthenticatedDelegated onFinished = delegate (bool _loginResult, bool _userSwitched, bool _newUser, string _userId, bool _forceDataCheck, bool _maintenance, bool _banned)
        {
            if (authenticationId != firstAuthenticationId)
            {
                return;
            }
            OnAuthenticatedDelegated callback = pendingFirstAuthentication;
            pendingFirstAuthentication = null;
            if (callback == null)
            {
                return;
            }

            if (_loginResult)
            {
                m_CurrentLoggedPlayer.id = _userId;
                _userSwitched = !string.IsNullOrEmpty(_previousUserId) && _previousUserId != _userId;
            }
            else
            {
                lastOnlineCheckResult = InternetAvailable ? "AUTHENTICATION_FAILED" : "NO_INTERNET";
            }
            callback(_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned);
        };

        if (_loggedInFacebook && !_skipFacebook)
        {
            AuthenticateWithFacebook(delegate (bool _loginResult, bool _userSwitched, bool _newUser, string _userId, bool _forceDataCheck, bool _maintenance, bool _banned)
            {
                if (_loginResult)
                {
                    onFinished(_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned);
                }
                else
                {
                    AuthenticateWithDevice(onFinished);
                }
            });
        }
        else
        {
            AuthenticateWithDevice(onFinished);
        }
    }

    /// <summary>
    /// Ends a pending first login as failed (login timeout); its late answer is ignored.
    /// </summary>
    public void ForceFail()
    {
        OnAuthenticatedDelegated callback = pendingFirstAuthentication;
        pendingFirstAuthentication = null;
        if (callback != null)
        {
            lastOnlineCheckResult = "TIMEOUT";
            callback(false, false, false, null, false, false, false);
        }
    }
}
