/*
 * Saves videos fetched through S3Connector into the persistent data folder and reports their local
 * URL. CacheVideo starts a DownloadVideo coroutine only when no file of that name exists; the
 * coroutine waits on the inherited CheckDownload and writes the bytes only on a finished,
 * error-free request. GetVideo never downloads, it just reports what is on disk.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class VideoDownloader : ServerReacher
{
    /// <summary>
    /// Prefix joined with the video name, so "intro.mp4" is requested as
    /// "gladiators-heroes/intro.mp4".
    /// </summary>
    static string DOWNLOAD_SERVER_URL = "gladiators-heroes/";

    public VideoDownloader()
    {
    }

    public void CacheVideo(string _videoName)
    {
        string _path = GeneratePath(_videoName);

        if (File.Exists(_path) == false)
        {
            StartCoroutine(DownloadVideo(DOWNLOAD_SERVER_URL, _videoName));
        }
    }

    public string GetVideo(string _video)
    {
        string _videoPath = string.Empty;

        string _path = GeneratePath(_video);
        if (File.Exists(_path))
        {
            _videoPath = _path;
            _videoPath = "file://" + _path;
        }
        else
        {
            // "None" marks a video not yet on disk; callers check for this string rather than
            // null.
            _videoPath = "None";
        }
        return _videoPath;
    }

    private IEnumerator DownloadVideo(string _video, string _videoName)
    {
        UnityWebRequest _webRequest = null;

        S3Connector.SendAmasonS3Request(_video + _videoName, out _webRequest);
        Coroutine _httpRequestProgressCoroutine = (StartCoroutine(CheckDownload(_webRequest, downloadTimeout)));
        yield return _httpRequestProgressCoroutine;

        // A failed download writes nothing, so a later CacheVideo call tries again.
        if (_webRequest != null)
            if (_webRequest.isDone && _webRequest.error == null)
            {
                string _path = GeneratePath(_videoName);
                FileStream _outputStream = new FileStream(_path, FileMode.Create);
                _outputStream.Write(_webRequest.downloadHandler.data, 0, _webRequest.downloadHandler.data.Length);
                _outputStream.Close();
            }
    }

    private string GeneratePath(string _videoName)
    {
        string _path = string.Empty;
        _path = string.Format("{0}{1}{2}", Application.persistentDataPath, "/", _videoName);
        return _path;
    }
}
