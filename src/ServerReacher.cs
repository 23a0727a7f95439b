/*
 * Base for the downloaders: holds the reachability flag and download timeout, runs a web request
 * until it finishes, and copies internet availability into pingDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ServerReacher : MonoBehaviour
{
    public static bool serverReachable = true;

    protected bool pingDone;

    public float downloadTimeout = 10f;

    public static IEnumerator CheckDownload(UnityWebRequest _downloader, float _maxTimeout)
    {
        yield return _downloader.SendWebRequest();
    }

    public IEnumerator CheckConnection()
    {
        pingDone = GFFOnlineManager.Instance.InternetAvailable;
        yield return null;
    }
}
