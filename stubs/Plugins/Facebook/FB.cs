// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB initialises and logs app events; the player never logs in (a login request answers cancelled).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        // Nobody is logged in, so there is no token.
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class AppEventName
    {
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Debug.Log("FB (stand-in): initialised");
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB (stand-in): app activated");
        }

        /// <summary>
        /// No login dialog opens, unlike the Facebook SDK: the callback runs at once with Cancelled
        /// true, no Error and no token, so IsLoggedIn stays false.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Debug.Log("FB (stand-in): login requested; no account here, answered cancelled");
            if (callback != null)
                callback(new LoginResult());
        }

        /// <summary>
        /// Empty here, while the SDK's LogOut clears the current access token, which this stub
        /// never sets.
        /// </summary>
        public static void LogOut()
        {
        }

        /// <summary>
        /// Only written to the Unity log, whereas the SDK sends the event to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB (stand-in) event: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB (stand-in) purchase: " + logPurchase + " " + currency + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return "";
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> p in parameters)
                parts.Add(p.Key + "=" + p.Value);
            return " {" + string.Join(", ", parts.ToArray()) + "}";
        }

        private sealed class LoginResult : ILoginResult
        {
            public string Error { get { return null; } }
            public bool Cancelled { get { return true; } }
            public AccessToken AccessToken { get { return null; } }
        }
    }
}
