// Stand-in for the Unity engine: EngineLoop, the frame loop that the Player (and tests) drive.
//
// API (all static, namespace UnityEngine):
//   bool RunFrames(int maxFrames, Func<bool> until = null)
//       Runs up to maxFrames frames, checking `until` before each frame and after the last; returns true as
//       soon as it holds (false if it never did). With no `until`, runs all frames and returns true.
//       Stops early, returning `until`'s value (true without one), once Application.Quit() was called.
//       Time advances by FrameDeltaTime per frame (scaled by Time.timeScale), with no real sleeping.
//   float FrameDeltaTime            simulated seconds per frame (default 1/30).
//   Action<string> SceneBuilder     called by SceneManager.LoadScene(Async) with the scene name, after the old
//                                   scene is unloaded and the new one made active (additive: while objects
//                                   created go into the new scene); it creates that scene's objects.
//   List<string> BuildScenes        scene names in build order (LoadScene(int), Scene.buildIndex).
//   string PersistentDataPath       the folder behind Application.persistentDataPath and PlayerPrefs; default
//                                   "<program folder>/PersistentData"; created when first used.
//   bool QuitRequested              Application.Quit() was called.
//   GameObject CreatePrefab(name)   a prefab asset, as a scene's fields point at: in no scene, its scripts never
//                                   wake; Object.Instantiate makes live copies of it.
//   void Pause(bool paused)         the player goes to the background (true) or comes back (false): every live
//                                   script gets OnApplicationPause(paused), then OnApplicationFocus(!paused).
//   void Reset()                    forgets every object, scene, coroutine, invoke, pending destroy, time, the finger,
//                                   Time.timeScale, the PlayerPrefs held in memory (reread from the file)
//                                   and the engine's static events (SceneManager, logMessageReceived,
//                                   RemoteSettings, Camera.onPostRender); keeps SceneBuilder, BuildScenes,
//                                   FrameDeltaTime and PersistentDataPath.
// Input.Finger puts the device's finger on the screen for the next frame (see Input).
// A frame: pending scene loads and engine work (e.g. RemoteSettings), Start (scripts not started yet),
// FixedUpdate (once), Update, Invoke, coroutines, the animators (their clips' events), LateUpdate, WaitForEndOfFrame coroutines, then the
// objects destroyed during the frame. SceneManager.LoadScene called outside a frame loads at once (the
// Player's first scene: set SceneBuilder, call SceneManager.LoadScene("Splash"), then RunFrames).
// Files: Resources.Load reads "<repo>/src/Resources/<path>.<ext>" (and any other src/**/Resources folder), the
// repo being the first folder above the program holding src/Assembly-CSharp.csproj; Application.dataPath
// is that src folder. Nothing is ever written there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameDeltaTime = 1f / 30f;
        public static Action<string> SceneBuilder;
        public static readonly List<string> BuildScenes = new List<string>();
        public static bool QuitRequested { get; internal set; }

        static string s_PersistentDataPath;
        public static string PersistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static GameObject CreatePrefab(string name)
        {
            return GameObject.CreateAsset(name);
        }

        public static bool RunFrames(int maxFrames, Func<bool> until = null)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (until != null && until()) return true;
                if (QuitRequested) return until == null || until();
                RunFrame();
            }
            return until == null || until();
        }

        static void RunFrame()
        {
            EngineState.InFrame = true;
            try
            {
                Time.Advance(FrameDeltaTime);
                SceneManagement.SceneManager.RunPending();
                EngineState.RunNextFrameWork();
                EngineState.RunMessage("Start");
                EngineState.RunMessage("FixedUpdate");
                EngineState.RunMessage("Update");
                Invoker.Run();
                Coroutines.Resume(false);
                Animator.RunFrame(Time.deltaTime);
                EngineState.RunMessage("LateUpdate");
                Coroutines.Resume(true);
                EngineState.RunDestroyQueue();
                Input.EndFrame();
            }
            finally
            {
                EngineState.InFrame = false;
            }
        }

        public static void Pause(bool paused)
        {
            EngineState.Broadcast("OnApplicationPause", paused);
            EngineState.Broadcast("OnApplicationFocus", !paused);
        }

        public static void Reset()
        {
            EngineState.Clear();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
            PlayerPrefs.Forget();
            Resources.Forget();
            SceneManagement.SceneManager.Reset();
            Application.ResetEvents();
            RemoteSettings.ResetEvents();
            Camera.onPostRender = null;
        }
    }
}
