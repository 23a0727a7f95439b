// Stand-in for the Unity engine: RemoteSettings; offline, so every key answers its default and an update completes, next frame, without the server.
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;
        // (wasUpdatedFromServer, settingsChanged, serverResponse): no server, so false, false, 0.
        public static event Action<bool, bool, int> Completed;

        internal static void ResetEvents()
        {
            Updated = null;
            Completed = null;
        }

        public static void ForceUpdate()
        {
            EngineState.NextFrame(() =>
            {
                if (Completed != null) Completed(false, false, 0);
            });
        }

        public static string GetString(string key) { return ""; }
        public static string GetString(string key, string defaultValue) { return defaultValue; }
        public static int GetInt(string key) { return 0; }
        public static int GetInt(string key, int defaultValue) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
        public static bool HasKey(string key) { return false; }
    }
}
