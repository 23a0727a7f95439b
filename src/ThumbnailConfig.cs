/*
 * A serializable base for thumbnail setups: subclasses place an object for a camera in
 * ApplyConfig, and Refresh sends the config to subscribers only while the application is playing.
 */
using UnityEngine;

[System.Serializable]
public abstract class ThumbnailConfig {
    public string id;
    public delegate void RefreshHandler (ThumbnailConfig _config);

    /// <summary>
    /// This event is static, so one subscriber list serves every config, and CleanListeners drops
    /// all of them.
    /// </summary>
    public static event RefreshHandler OnRefresh;

    // Implemented in subclasses
    public abstract void ApplyConfig (GameObject _gameObject, Camera _camera);

    public virtual void PreApplyConfig (GameObject _gameObject, Camera _camera) {
    }


    public void Refresh () {
        if (Application.isPlaying) {
            if (OnRefresh != null) {
                OnRefresh(this);
            }
        }
    }

    public static void CleanListeners () {
        OnRefresh = null;
    }
}
