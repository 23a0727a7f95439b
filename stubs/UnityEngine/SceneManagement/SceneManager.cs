// Stand-in for the Unity engine: SceneManager, loading and unloading scenes by name (the Player builds their objects).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal sealed class SceneData
        {
            internal string Name;
            internal string Path;
            internal int BuildIndex;
            internal bool Loaded;
        }

        internal const int DontDestroyOnLoadHandle = -1;
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static readonly List<int> s_Loaded = new List<int>();
        static int s_NextHandle;
        static int s_Active;
        // Objects created now go here: the active scene, or an additive scene while it is built.
        static int s_Creation;
        static readonly List<Action> s_Pending = new List<Action>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static int ActiveHandle { get { return s_Creation; } }
        internal static SceneData Get(int handle)
        {
            SceneData d;
            return s_Scenes.TryGetValue(handle, out d) ? d : null;
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_NextHandle = 0;
            s_Scenes[DontDestroyOnLoadHandle] = new SceneData { Name = "DontDestroyOnLoad", Path = "", BuildIndex = -1, Loaded = true };
            // The scene the player starts in, before the first LoadScene.
            s_Active = s_Creation = NewScene("", true);
        }

        static int NewScene(string name, bool loaded)
        {
            int handle = ++s_NextHandle;
            s_Scenes[handle] = new SceneData
            {
                Name = name,
                Path = name.Length == 0 ? "" : "Assets/Scenes/" + name + ".unity",
                BuildIndex = EngineLoop.BuildScenes.IndexOf(name),
                Loaded = loaded
            };
            if (loaded) s_Loaded.Add(handle);
            return handle;
        }

        public static Scene GetActiveScene() { return new Scene(s_Active); }
        public static Scene GetSceneByName(string name)
        {
            // Only the name is matched; Unity also finds a scene by its path.
            foreach (int h in s_Loaded)
                if (s_Scenes[h].Name == name) return new Scene(h);
            return new Scene(0);
        }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (int h in s_Loaded)
                if (s_Scenes[h].BuildIndex == buildIndex) return new Scene(h);
            return new Scene(0);
        }

        static string NameOf(int buildIndex)
        {
            // A build index out of range becomes its digits as a scene name, where Unity reports
            // an error instead.
            return buildIndex >= 0 && buildIndex < EngineLoop.BuildScenes.Count ? EngineLoop.BuildScenes[buildIndex] : buildIndex.ToString();
        }

        // Loads in the next frame (at once when no frame is running, e.g. the Player's first scene).
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineState.InFrame) s_Pending.Add(() => Load(sceneName, mode, null));
            else Load(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            // Progress is 0.9 from the start, where Unity's rises while loading and holds at 0.9
            // until activation is allowed.
            op.Progress = 0.9f;
            Action attempt = null;
            attempt = () =>
            {
                if (!op.allowSceneActivation) { s_Pending.Add(attempt); return; }
                Load(sceneName, mode, op);
            };
            s_Pending.Add(attempt);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // A loaded scene is queued for unloading even when it is the only one, which Unity
            // refuses to unload.
            if (!scene.isLoaded) return null;
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(() => { Unload(scene.handle); op.Complete(); });
            return op;
        }
        [Obsolete] public static bool UnloadScene(string sceneName) { Unload(GetSceneByName(sceneName).handle); return true; }

        // Runs the loads and unloads asked for during the last frame.
        internal static void RunPending()
        {
            if (s_Pending.Count == 0) return;
            Action[] pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Action a in pending) a();
        }

        static void Unload(int handle)
        {
            SceneData d = Get(handle);
            if (d == null || !d.Loaded) return;
            foreach (GameObject go in new Scene(handle).GetRootGameObjects()) EngineState.DestroyNow(go);
            d.Loaded = false;
            s_Loaded.Remove(handle);
            if (sceneUnloaded != null) sceneUnloaded(new Scene(handle));
        }

        static void Load(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
                foreach (int h in s_Loaded.ToArray()) Unload(h);
            // A name outside the build list still loads, with build index -1, where Unity reports
            // an error and loads nothing.
            int handle = NewScene(sceneName, true);
            Scene scene = new Scene(handle);
            int creation = s_Creation;
            s_Creation = handle;
            if (mode == LoadSceneMode.Single)
            {
                s_Active = handle;
                Time.LevelLoadTime = Time.time;
            }
            try
            {
                if (EngineLoop.SceneBuilder != null) EngineLoop.SceneBuilder(sceneName);
            }
            finally
            {
                s_Creation = mode == LoadSceneMode.Single ? handle : creation;
            }
            if (op != null) op.Complete();
            // The legacy message: every script hears the level loaded, by its build index (a hidden one too, which
            // may show itself again for its scene).
            if (mode == LoadSceneMode.Single)
                foreach (MonoBehaviour mb in EngineState.Behaviours.ToArray())
                    if (!mb.m_Destroyed && !mb.m_GameObject.IsAsset && Lifecycle.Find(mb.GetType(), "OnLevelWasLoaded", true) != null)
                        Lifecycle.CallWith(mb, "OnLevelWasLoaded", scene.buildIndex);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
            if (mode == LoadSceneMode.Single && activeSceneChanged != null) activeSceneChanged(old, scene);
        }
    }
}
