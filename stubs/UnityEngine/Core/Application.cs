// Stand-in for the Unity engine: Application, the player's paths, platform and lifetime (Quit stops EngineLoop).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        static bool s_Notifying;

        // A listener that throws (or logs again) does not reach the caller of Debug.Log.
        internal static void Notify(string condition, string stackTrace, LogType type)
        {
            if (s_Notifying) return;
            s_Notifying = true;
            try
            {
                if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
                if (logMessageReceivedThreaded != null) logMessageReceivedThreaded(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in a log listener: " + e);
            }
            finally
            {
                s_Notifying = false;
            }
        }

        internal static void ResetEvents()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        // This player runs on Linux under Mono.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// This is always English, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        // The backend is an in-process stand-in, so the device counts as connected.
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This is a fixed string, while Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.company.gladiators"; } }

        public static string persistentDataPath
        {
            get
            {
                string path = EngineLoop.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(EngineLoop.PersistentDataPath, "Cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        // The game's source folder (src/, which holds Resources/), as the editor's Assets folder; else the program folder.
        public static string dataPath { get { return ResourceFiles.SourceRoot ?? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// This only logs the address, while Unity asks the system to open it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            if (EngineLoop.QuitRequested) return;
            EngineState.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        // No advertising identifier on this player.
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        tvOS = 31
    }

    public enum NetworkReachability
    {
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Arabic,
        English,
        Unknown
    }
}
