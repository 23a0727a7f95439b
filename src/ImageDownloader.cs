/*
 * Downloads images by URL, stores each under its file name in the app's persistent data folder,
 * and hands back a Texture2D through a callback. GetImage first checks for the cached file and, if
 * present, loads it and calls back at once; otherwise it files the callback under the image name
 * and starts DownloadImage. That coroutine sends the request through S3Connector, waits on the
 * inherited CheckDownload, writes the bytes to disk, then takes the stored callback and loads the
 * texture from the new file. Loads either reuse one shared texture or build a new one per call.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public partial class ImageDownloader : ServerReacher
{
    public static ImageDownloader Instance { get; private set; }

    // Callbacks of the downloads under way, by image name.
    Dictionary<string, System.Action<Texture2D>> pendingCallbacks = new Dictionary<string, System.Action<Texture2D>>();
    /// <summary>
    /// One texture reused by every shared-slot load; each such load overwrites its pixels, so
    /// textures handed out earlier change as well. Destroyed in OnDestroy.
    /// </summary>
    Texture2D sharedImageSlot;
    string lastSharedPath;

    public void Awake()
    {
        Instance = this;
    }

    public void OnDestroy()
    {
        if (sharedImageSlot != null)
        {
            Object.Destroy(sharedImageSlot);
            sharedImageSlot = null;
        }

        // Clears the static reference only if a later instance has not replaced it in Awake.
        if (Instance == this)
            Instance = null;
    }

    public void GetImage(string imageUrl, System.Action<Texture2D> _completed, bool _useSharedSlot = true)
    {
        // The cache key is just the URL's file name, so "a/b/cat.png" becomes "cat.png" and two
        // URLs ending in the same name share one file.
        string _imageName = Path.GetFileName(imageUrl);
        string _path = GeneratePath(_imageName);

        if (AlreadyExist(_path))
        {
            Texture2D _img = LoadImageFromLocal(_path, _useSharedSlot);
            _completed?.Invoke(_img);
        }
        else
        {
            if (pendingCallbacks.ContainsKey(_imageName) == false)
            {
                pendingCallbacks.Add(_imageName, _completed);
                StartCoroutine(DownloadImage(imageUrl, _imageName, _useSharedSlot));
            }
            else
            {
                StopCoroutine("DownloadImage");
                // The earlier caller's callback is dropped, so only the latest request for a name
                // is called back.
                pendingCallbacks.Remove(_imageName);
                pendingCallbacks.Add(_imageName, _completed);
                StartCoroutine(DownloadImage(imageUrl, _imageName, _useSharedSlot));
            }
        }
    }

    private bool AlreadyExist(string _path)
    {
        return File.Exists(_path);
    }


    private IEnumerator DownloadImage(string _serverDirUrl, string _imageName, bool _useSharedSlot)
    {
        UnityWebRequest _webRequest = null;

        S3Connector.SendAmasonS3Request(_serverDirUrl, out _webRequest);
        Coroutine _httpRequestProgressCoroutine = (StartCoroutine(CheckDownload(_webRequest, downloadTimeout)));
        yield return _httpRequestProgressCoroutine;

        // On a missing, unfinished or failed request nothing is called back and the callback stays
        // in pendingCallbacks, so the next GetImage for this name takes the replace branch.
        if (_webRequest == null)
            yield break;
        if (_webRequest.isDone == false || _webRequest.error != null)
            yield break;

        string _path = GeneratePath(_imageName);
        // FileMode.Create overwrites any earlier file of the same name.
        FileStream _outputStream = new FileStream(_path, FileMode.Create);
        _outputStream.Write(_webRequest.downloadHandler.data, 0, _webRequest.downloadHandler.data.Length);
        _outputStream.Close();

        //Callback
        System.Action<Texture2D> _getCallback = null;
        pendingCallbacks.TryGetValue(_imageName, out _getCallback);

        if (_getCallback != null)
        {
            pendingCallbacks.Remove(_imageName);
            _path = GeneratePath(_imageName);
            _getCallback?.Invoke(LoadImageFromLocal(_path, _useSharedSlot));
        }
    }


    private string GeneratePath(string _imageName)
    {
        string _path = string.Empty;
        _path = string.Format("{0}{1}{2}", Application.persistentDataPath, "/", _imageName);
        return _path;
    }

    public Texture2D LoadImageFromLocal(string _path, bool _useSharedSlot)
    {
        // Shared loads start from the current shared texture; non-shared loads always build a new
        // one.
        Texture2D _loadedTexture = _useSharedSlot ? sharedImageSlot : null;

        if (_useSharedSlot && (lastSharedPath == _path))
            return sharedImageSlot;

        // When the file is absent, the result is the current shared texture for shared loads and
        // null otherwise.
        if (File.Exists(_path))
        {
            byte[] _bytes = File.ReadAllBytes(_path);

            if (_loadedTexture == null)
            {
                // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                _loadedTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);

                if (_useSharedSlot)
                {
                    sharedImageSlot = _loadedTexture;
                    _loadedTexture.name = "Shared <ImageDownloader>";
                }
                else
                {
                    _loadedTexture.name = "Non-Shared <ImageDownloader>";
                }
            }

            _loadedTexture.LoadImage(_bytes);
        }

        return _loadedTexture;
    }

    public void DeleteImageFromLocal(string _imageName)
    {
        _imageName = Path.GetFileName(_imageName);

        string _path = GeneratePath(_imageName);
        // File.Delete raises no error when the file is already absent.
        File.Delete(_path);
    }
}
