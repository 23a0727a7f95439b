using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes one at a time, behind a transition screen when one is named: the
/// transition (a prefab in Resources) covers the screen, the scene loads, and the screen stays up
/// until EndLoadingScreen. OnPreSceneLoaded is raised before the load, OnSceneLoaded once the
/// scene is the active one.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public enum SceneType
    {
    }

    public delegate void SceneLoadedHandler();

    public static event SceneLoadedHandler OnPreSceneLoaded;
    public static event SceneLoadedHandler OnSceneLoaded;

    public static SceneLoader Instance { get; private set; }

    /// <summary>The scene being loaded or, once loaded, the last scene loaded.</summary>
    public static string NextScene { get; private set; }

    /// <summary>True from a load request until its scene is loaded; further requests wait for ForceCanLoad.</summary>
    public static bool LoadingScene { get; private set; }

    /// <summary>True while a transition screen covers the game.</summary>
    public static bool ScemeTransitionRunning { get; private set; }

    public static float TimeSinceLastSceneLoad
    {
        get { return Time.time - lastSceneLoadTime; }
    }

    private static float lastSceneLoadTime;
    private static SceneTransition currentTransition;

    private bool ready = true;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>Lets the next load go ahead even while an earlier one has not finished.</summary>
    public static void ForceCanLoad()
    {
        LoadingScene = false;
    }

    /// <summary>Starts loading the scene; false when another load is still running.</summary>
    public static bool LoadScene(string _sceneName, bool _withTransition, string _transition)
    {
        if (LoadingScene)
            return false;

        if (Instance == null)
            new GameObject("LoadingScene").AddComponent<SceneLoader>();

        LoadingScene = true;
        NextScene = _sceneName;
        Instance.StartCoroutine(Instance.Load(_sceneName, _withTransition ? _transition : null));
        return true;
    }

    /// <summary>Hides the transition screen left up by the last load.</summary>
    public static void EndLoadingScreen()
    {
        if (currentTransition != null && ScemeTransitionRunning && !currentTransition.exitOnLoaded)
            currentTransition.EndLoadingScreen();
        ScemeTransitionRunning = false;
    }

    /// <summary>While not ready, a load waits before it starts.</summary>
    public void SetReady(bool _ready)
    {
        ready = _ready;
    }

    private IEnumerator Load(string _sceneName, string _transition)
    {
        while (!ready)
            yield return null;

        if (!string.IsNullOrEmpty(_transition))
        {
            if (currentTransition == null || currentTransition.name != _transition)
            {
                SceneTransition prefab = Resources.Load<SceneTransition>(_transition);
                if (prefab != null)
                {
                    currentTransition = Instantiate(prefab);
                    currentTransition.name = _transition;
                    DontDestroyOnLoad(currentTransition.gameObject);
                }
            }

            if (currentTransition != null)
            {
                ScemeTransitionRunning = true;
                bool covered = false;
                currentTransition.Enter(() => covered = true, new string[] { _sceneName });
                while (!covered)
                    yield return null;
            }
        }

        if (OnPreSceneLoaded != null)
            OnPreSceneLoaded();

        SceneManager.LoadScene(_sceneName);
        // A load takes a frame at least, as Unity's LoadScene does: a scene loaded again has the same name.
        do
            yield return null;
        while (SceneManager.GetActiveScene().name != _sceneName);

        lastSceneLoadTime = Time.time;
        LoadingScene = false;

        if (currentTransition != null && ScemeTransitionRunning)
            currentTransition.Exit(() => ScemeTransitionRunning = false);

        if (OnSceneLoaded != null)
            OnSceneLoaded();
    }
}
