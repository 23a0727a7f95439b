// Stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store s_Store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    string file = FilePath;
                    s_Store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_Store;
            }
        }

        // Drops what is held in memory: the next read comes from the file.
        internal static void Forget() { s_Store = null; }

        static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        /// <summary>
        /// Each Set call writes the whole file at once through Save. Unity keeps changes in memory
        /// and writes them on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Data.Floats.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }

        public static void Save()
        {
            if (s_Store == null) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Store, Formatting.Indented));
        }
    }
}
