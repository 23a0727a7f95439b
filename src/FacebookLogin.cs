/*
 * Wraps Facebook login behind a scene-bound singleton. LogIn requests public profile, email and
 * friend read permissions, but only when the SDK is already initialized; otherwise the caller's
 * callback is never invoked. On a result, AuthCallback runs first and raises OnFacebookSignIn only
 * if the user ended up logged in, and then the caller's callback receives the raw result.
 */
using GameSparks.Api.Messages;
using Facebook;
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using GameSparks.Api.Responses;
using GameSparks.Core;

public partial class FacebookLogin : MonoBehaviour
{
    private static FacebookLogin instance;
    public static FacebookLogin Instance
    {
        get
        {
            return instance;
        }
        private set
        {
            instance = value;
        }
    }

    public event FacebookLoginDelegate OnFacebookSignIn;

    private void Awake()
    {
        // The last component to wake becomes the instance, and OnDestroy clears it, so Instance is
        // null outside this component's lifetime.
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void LogIn(Action<ILoginResult> _loginCallback)
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");

        if (FB.IsInitialized == true)
            FB.LogInWithReadPermissions(permissions, (ILoginResult result) => {
                AuthCallback(result);

                _loginCallback(result);
            });
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            foreach (string perm in aToken.Permissions)
            {
            }

            if (OnFacebookSignIn != null)
            {
                OnFacebookSignIn();
            }
        }
    }
}
