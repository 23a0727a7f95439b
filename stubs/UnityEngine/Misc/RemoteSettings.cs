// Stand-in for the Unity engine: RemoteSettings; the keys come from the answer files' remoteSettings.json, else every key answers its default, and an update completes, next frame, without the server.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;
        // (wasUpdatedFromServer, settingsChanged, serverResponse): as fetched (true, true, 200) when the answer
        // files hold the settings, else no server: false, false, 0.
        public static event Action<bool, bool, int> Completed;

        internal static void ResetEvents()
        {
            Updated = null;
            Completed = null;
        }

        /// <summary>The settings of the answer files, or null.</summary>
        static JObject Settings
        {
            get
            {
                string json = AnswerFiles.Read("remoteSettings.json");
                return json == null ? null : JObject.Parse(json);
            }
        }

        public static void ForceUpdate()
        {
            bool fetched = Settings != null;
            EngineState.NextFrame(() =>
            {
                if (fetched && Updated != null) Updated();
                if (Completed != null) Completed(fetched, fetched, fetched ? 200 : 0);
            });
        }

        static JToken Value(string key)
        {
            JObject settings = Settings;
            return settings == null ? null : settings[key];
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JToken v = Value(key); return v == null ? defaultValue : Convert.ToString(((JValue)v).Value, CultureInfo.InvariantCulture); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken v = Value(key); return v == null ? defaultValue : v.Value<int>(); }
        public static bool GetBool(string key, bool defaultValue) { JToken v = Value(key); return v == null ? defaultValue : v.Value<bool>(); }
        public static bool HasKey(string key) { return Value(key) != null; }
    }
}
