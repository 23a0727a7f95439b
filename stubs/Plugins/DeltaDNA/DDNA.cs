// Stand-in for the DeltaDNA SDK: DDNA, the analytics client; events are recorded and logged, and an engagement request is answered from the answer files' engagements/<decision point>.json, else with no decision (an empty answer).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }

    public class Logger
    {
        public enum Level
        {
            DEBUG
        }
    }

    public class Settings
    {
        public bool DebugMode { get; set; }
    }

    public class DDNA : Singleton<DDNA>
    {
        public Settings Settings { get; } = new Settings();
        public string ClientVersion { get; set; }

        // Every event recorded, in order, as it would be sent.
        public List<Dictionary<string, object>> RecordedEvents { get; } = new List<Dictionary<string, object>>();

        private Logger.Level loggingLevel;

        public void SetLoggingLevel(Logger.Level level)
        {
            loggingLevel = level;
        }

        /// <summary>
        /// Only logs, and none of the arguments is used; the DeltaDNA SDK instead starts a session
        /// that uploads recorded events to the collect URL.
        /// </summary>
        public void StartSDK(string envKey, string collectURL, string engageURL, string userID)
        {
            Debug.Log("DeltaDNA (stand-in): started for user " + userID + " (nothing is sent)");
        }

        public DDNA RecordEvent<T>(GameEvent<T> gameEvent) where T : GameEvent<T>
        {
            Dictionary<string, object> recorded = gameEvent.AsDictionary();
            RecordedEvents.Add(recorded);
            Debug.Log("DeltaDNA (stand-in) event: " + gameEvent.Name + " " + Newtonsoft.Json.JsonConvert.SerializeObject(recorded["eventParams"]));
            return this;
        }

        /// <summary>
        /// The answer is read from a local file rather than requested from the engage URL, and the
        /// callback runs at once, before this returns, where the SDK answers later. Text that
        /// parses to no JSON object gives an empty dictionary.
        /// </summary>
        public DDNA RequestEngagement<T>(Engagement<T> engagement, Action<Dictionary<string, object>, bool> callback) where T : Engagement<T>
        {
            string path = "engagements/" + engagement.DecisionPoint + ".json";
            var response = HSMiniJSON.Json.Deserialize(UnityEngine.Networking.AnswerFiles.Read(path)) as Dictionary<string, object>;
            Debug.Log("DeltaDNA (stand-in) engagement: " + engagement.DecisionPoint + (response == null ? " -> no decision" : " <- " + path));
            if (callback != null)
                callback(response ?? new Dictionary<string, object>(), false);
            return this;
        }
    }
}
