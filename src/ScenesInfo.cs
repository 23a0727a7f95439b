using System;
using UnityEngine;

/// <summary>
/// The arenas' scene list: each scene's name and the picture shown for it.
/// </summary>
public class ScenesInfo : MonoBehaviour
{
    [Serializable]
    public class Scene
    {
        public string sceneName;
        public Sprite sceneSprite;
    }

    public static ScenesInfo Instance { get; private set; }

    public Scene[] scenes;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The entry whose name matches, or null.
    /// </summary>
    public Scene GetSceneInfo(string _sceneName)
    {
        if (scenes != null)
        {
            foreach (Scene scene in scenes)
            {
                if (scene.sceneName == _sceneName)
                {
                    return scene;
                }
            }
        }
        return null;
    }
}
