/*
 * Serializable file entry holding a name, a download flag, a URL and a default TextAsset.
 */
using UnityEngine;


using AssetBundles;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

[System.Serializable]
public class FileBundle {
    public string name;
    public bool willDownload;
    public string url;
    public TextAsset defaultFile;
}
