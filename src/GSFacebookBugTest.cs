/*
 * Draws a centred text field and a Login button. In play mode, pressing Login restarts a coroutine
 * that walks through online setup in order: wait for the internet check, initialise the online
 * manager, wait for it to become available, initialise the Facebook SDK, optionally log in to
 * Facebook, then authenticate with Facebook or fall back to device authentication with the typed
 * ID. Each stage yields end-of-frame until a callback flips a local flag. m_coroutine holds the
 * running run so a new press stops it first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

[ExecuteInEditMode]
public partial class GSFacebookBugTest : MonoBehaviour
{
    /// <summary>
    /// Device ID sent to device authentication; edited live through the text field.
    /// </summary>
    public string m_fakeUniqueDeviceID;
    /// <summary>
    /// When true and Facebook reports no logged-in user, the coroutine requests a Facebook login
    /// before authenticating.
    /// </summary>
    public bool m_autoLoginFacebook;

    /// <summary>
    /// Enumerator of the running login flow, kept so LoginButton can stop it.
    /// </summary>
    IEnumerator m_coroutine;

    #region MONOBEHAVIOUR
    private void OnGUI()
    {
        GUISkin l_oldGUISkin = GUI.skin;
        float l_screenWidth = Screen.width, l_screenHeight = Screen.height;
        // On an 800-pixel-wide screen the bar is 400 wide and the field 40 high.
        float l_barWidth = l_screenWidth * 0.5f, l_buttonHeight = l_screenWidth * 0.05f;
        // Font scales against an 800-pixel reference width: 800 gives 22, 1600 gives 44.
        GUI.skin.button.fontSize = Mathf.RoundToInt((float)(22 * l_screenWidth) / 800f);
        GUI.skin.textField.fontSize = GUI.skin.button.fontSize;
        GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
        Rect l_rect = new Rect(l_screenWidth / 2.0f - l_barWidth / 2.0f, l_screenHeight / 2.0f - l_buttonHeight / 2.0f, l_barWidth, l_buttonHeight);

        m_fakeUniqueDeviceID = GUI.TextField(l_rect, m_fakeUniqueDeviceID);
        // Moves the rect below the field with a gap of 0.5% of screen width.
        l_rect.y += l_rect.height + l_screenWidth * 0.005f;

        // Shifting by a quarter and then halving the width centres a half-width button under the
        // field.
        l_rect.x += l_rect.width * 0.25f;
        l_rect.width *= 0.5f;
        if (GUI.Button(l_rect, "Login"))
        {
            // ExecuteInEditMode runs OnGUI in the editor too, but coroutines are only started in
            // play mode.
            if (Application.isPlaying)
            {
                LoginButton();
            }
        }

        GUI.skin = l_oldGUISkin;
    }
    #endregion
    private void LoginButton()
    {
        // Stops any earlier run so two login flows never overlap.
        if (m_coroutine != null)
            StopCoroutine(m_coroutine);
        m_coroutine = OnlineInitialization();
        StartCoroutine(m_coroutine);
    }

    public void LoginWithFacebook(System.Action<bool> _loginFinishedCallback)
    {
        FacebookLogin.Instance.LogIn((ILoginResult _result) =>
        {
            if (_loginFinishedCallback != null)
            {
                // Reports FB.IsLoggedIn after the attempt instead of reading the result object.
                _loginFinishedCallback(FB.IsLoggedIn);
            }
        });
    }

    /// <summary>
    /// Initialize the Online Sparks system and authenticate the user
    /// </summary>
    private IEnumerator OnlineInitialization()
    {
        // Timeout is in seconds, accumulated from Time.deltaTime.
        float l_onAvailableTimer = 0, l_onAvailableTimeOut = 10;
        bool l_loginSucceded = false, l_loginFinished = false;

        if (!GFFOnlineManager.Instance.OnlineActivated)
        {
            yield break;
        }

        //Wait until the internet connection check is finished
        bool l_internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
        // Only waits when no connection is known yet and a check is still running.
        if (!l_internetAvailable && GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
        {
            while (GFFOnlineManager.Instance.internetConnectionChecker.DoingCheck)
            {
                yield return new WaitForEndOfFrame();
            }
            l_internetAvailable = GFFOnlineManager.Instance.internetConnectionChecker.InternetAvailable;
        }

        if (!l_internetAvailable)
        {
            yield break;
        }

        bool l_onlineInitialized = GFFOnlineManager.Instance.Initialized;
        // Already initialised counts as finished; otherwise the Init callback sets both flags.
        // This wait has no timeout.
        bool l_onlineInitFinished = l_onlineInitialized;
        if (!l_onlineInitialized)
        {
            GFFOnlineManager.Instance.Init((_initSucceeded) =>
            {
                l_onlineInitialized = _initSucceeded;
                l_onlineInitFinished = true;
            });
        }

        while (!l_onlineInitFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (!l_onlineInitialized)
        {
            yield break;
        }

        //Wait until the GFFOnlineManager is initialized and available due its initialization is a lazy init
        bool l_onlineAvailable = GFFOnlineManager.Instance.IsAvailable();
        l_onAvailableTimer = 0;
        // Polls availability each frame for up to 10 seconds.
        while (!l_onlineAvailable && l_onAvailableTimer < l_onAvailableTimeOut)
        {
            yield return new WaitForEndOfFrame();
            l_onlineAvailable = GFFOnlineManager.Instance.IsAvailable();
            l_onAvailableTimer += Time.deltaTime;
        }

        if (!l_onlineAvailable)
        {
            yield break;
        }

        //Initializa Facebook SDK
        if (GameFSM.Instance.enableFacebookLogin)
        {
            bool l_facebookInitializationFinished = false;
            if (!FB.IsInitialized)
            {
                FB.Init(() =>
                {
                    l_facebookInitializationFinished = true;
                });
            }
            else
            {
                l_facebookInitializationFinished = true;
            }

            while (!l_facebookInitializationFinished)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        l_loginFinished = false;
        l_loginSucceded = false;

        //Check if user is already logged into facebook, no need to force login
        bool l_alreadyLoggedInFacebook = FB.IsLoggedIn;
        // FB.IsLoggedIn is read even when Facebook login is disabled.
        bool l_facebookLoginNeeded = !l_alreadyLoggedInFacebook && m_autoLoginFacebook;
        if (l_facebookLoginNeeded)
        {
            LoginWithFacebook((_logged) =>
            {
                // Clearing the flag ends the wait loop below.
                l_facebookLoginNeeded = false;
                l_alreadyLoggedInFacebook = _logged;
            });
        }

        while (l_facebookLoginNeeded)
        {
            yield return new WaitForEndOfFrame();
        }

        // True if already logged in or the login callback reported success.
        if (l_alreadyLoggedInFacebook)
        {
            //Login with facebook on Online sparks
            bool l_authenticatedWIthFacebookFinished = false;
            GFFOnlineManager.Instance.AuthenticateWithFacebook((_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned) =>
            {
                l_authenticatedWIthFacebookFinished = true;
                // On failure l_loginFinished stays false, so the device fallback's own result ends
                // the final wait.
                l_loginFinished = _loginResult;
                l_loginSucceded = _loginResult;
            });

            while (!l_authenticatedWIthFacebookFinished)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        if (!l_loginSucceded)
        {
            // Runs when Facebook was skipped or its authentication failed.
            GFFOnlineManager.Instance.AuthenticateWithDevice((_loginResult, _userSwitched, _newUser, _userId, _forceDataCheck, _maintenance, _banned) =>
            {
                l_loginFinished = true;
                l_loginSucceded = _loginResult;
            }, m_fakeUniqueDeviceID);
        }

        l_onAvailableTimer = 0;
        // Waits up to 10 seconds for device authentication; after a Facebook success the flag is
        // already true and the loop is skipped.
        while (!l_loginFinished && l_onAvailableTimer < l_onAvailableTimeOut)
        {
            yield return new WaitForEndOfFrame();
            l_onAvailableTimer += Time.deltaTime;
        }
    }
}
