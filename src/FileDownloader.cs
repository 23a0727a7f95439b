/*
 * Downloads each configured file bundle over HTTP, saves it under the app's persistent data path
 * and hands a parsed result of type T to a caller's callback. When the server can't be reached or
 * the request fails, it falls back to the saved disk copy or the bundle's default file.
 * DownloadAll and the public DownloadSingle run the connection check first if pingDone is false,
 * then drive the private DownloadSingle coroutine, which adds one to the shared downloaded counter
 * on every path. Parsing is left to the subclass's CallbackProcessing and GetDefaultFile, and
 * Awake sizes cachedVersion to match the bundle list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System;

public abstract partial class FileDownloader<T,E> : ServerReacher
where E : FileBundle
{
    

    private void Awake()
    {
        // One slot per bundle, indexed like fileBundles; the array size is fixed here, so bundles
        // added later have no slot.
        cachedVersion = new T[fileBundles.Count];
    }

    public IEnumerator DownloadAll(Action<T, string> _fileCallback, string _sample = "")
    {
        // Reset before the coroutines start so the wait below counts only these completions.
        downloaded = 0;
        if (!pingDone)
        {
            yield return StartCoroutine(CheckConnection());
        }
        // we start the download courutines
        foreach (E FB in fileBundles)
        {
            if(log)
            {
                
            }
            // All bundles download in parallel; the loop doesn't wait for any one of them.
            StartCoroutine(DownloadSingle(_sample, FB, _fileCallback));
            
            
            
        }
        // Polls every 0.2 s until every bundle has ended; the callbacks have already run by then,
        // so this only lets the caller yield until all are done.
        while (downloaded < fileBundles.Count)
        {
            yield return new WaitForSeconds(0.2f);//arbitray delay in our os
        }
        
    }
	private IEnumerator DownloadSingle(string _sample, E _fileBundle, Action<T, string> _fileCallback)
    {
        
        
        // With no reachable server no request is made: the disk copy or default file is used if
        // getDiskFileIfError is set, otherwise the callback gets default(T) and a null name.
        if(!serverReachable)
        {
            if (log)
            {
                
            }
            if (getDiskFileIfError)
            {
                LoadFromFilesystem(_fileBundle, _fileCallback);
            }
            else if (_fileCallback != null)
            {
                _fileCallback(default(T), default(string));
            }

        }
        else
        {
            //calculate the url to download from
            string url = null;
            // An empty sample uses the bundle url as is; otherwise SampleURL swaps the
            // sampleToReplace token, e.g. files/SAMPLE/items.csv with token SAMPLE and sample fr
            // becomes files/fr/items.csv.
            if (string.IsNullOrEmpty(_sample))
            {
                url = _fileBundle.url;
            }
            else
            {
                url = SampleURL(_fileBundle, _sample);
            }

        
            UnityWebRequest downloader = null;
            //start the download
            UrlCodification uCod = codification;
            switch (uCod)
            {
                case UrlCodification.NONE:
                    downloader = UnityWebRequest.Get(url);
                    break;
                case UrlCodification.S3:
                    // Here the bundle url is treated as an item name appended to the S3 base
                    // address.
                    S3Connector.SendAmasonS3Request(url, out downloader);
                    break;
                default:
                    break;
            }
            yield return StartCoroutine(CheckDownload(downloader, downloadTimeout));

            string localPath = GetCompleteAndUniquePath(_fileBundle.name);

            // A 404 for the sampled url is retried once with the token replaced by an empty
            // string, so the example above becomes files//items.csv.
            if ( serverReachable
                && !string.IsNullOrEmpty(downloader.error)
                && downloader.error.Contains("404"))
            {
                if (log)
                {
                    
                }
                
                //if the file was not found, fetch the file without the sample
                uCod = codification;
                switch (uCod)
                {
                    
                    case UrlCodification.NONE:                        
                        downloader = UnityWebRequest.Get(SampleURL(_fileBundle, string.Empty));
                        break;
                    case UrlCodification.S3: 
                        S3Connector.SendAmasonS3Request(SampleURL(_fileBundle, string.Empty), out downloader);
                        break;
                    default:
                        break;
                }
                yield return StartCoroutine(CheckDownload(downloader, downloadTimeout));
            }

            if (serverReachable
                && string.IsNullOrEmpty(downloader.error))
            {
                // A bytes extension saves the raw response bytes so compressed content is kept
                // byte for byte; any other extension saves the decoded text.
                if (localPath.Contains(".bytes"))
                {
                    File.WriteAllBytes(localPath, downloader.downloadHandler.data);
                }
                else
                {
                    File.WriteAllText(localPath, downloader.downloadHandler.text);
                }

                //no need to read the file again if it was alread in memory
                if (_fileCallback != null)
                {
                    // Both text and bytes are passed so the subclass can pick its format; the
                    // cache is filled only through CallbackProcessing, so with a null callback
                    // nothing is cached.
                    FileData fd = new FileData();
                    fd.text = downloader.downloadHandler.text;
                    fd.bytes = downloader.downloadHandler.data;
                    _fileCallback(CallbackProcessing(fd, fileBundles.IndexOf(_fileBundle)), _fileBundle.name);
                }

                if (log)
                {
                    
                }
            }
            else
            {
                string errMsg = "No Connection";
                //we try to reach the server but it cant be done
                if (serverReachable)
                {
                    errMsg = downloader.error;
                }
                
                if (log)
                {
                    
                }

                if (getDiskFileIfError)
                {
                    LoadFromFilesystem(_fileBundle, _fileCallback);
                }
                else if (_fileCallback != null)
                {
                    _fileCallback(default(T), default(string));
                }
            }

        }
        downloaded += 1;
	}

    public IEnumerator DownloadSingle(int _index, Action<T, string> _fileCallback = null, string _sample = "")
    {
        if (!pingDone)
        {
            yield return StartCoroutine(CheckConnection());
        }
        // An index past the end starts nothing and no callback runs.
        if (_index < fileBundles.Count)
        {
            yield return StartCoroutine(DownloadSingle(_sample, fileBundles[_index], _fileCallback));
        }
    }

    /// <summary>
    /// Will load the file from disk, if there is not one, will load the default
    /// </summary>
    /// <param name="_fileBundle"></param>
    /// <param name="_fileCallback"></param>
	public void LoadFromFilesystem(E _fileBundle, Action<T, string> _fileCallback)
    {
        //first check if we have the file somewhere in the filesystem
        string localPath = GetCompleteAndUniquePath(_fileBundle.name);
        // Both text and bytes are read so either a plain or a byte-based subclass can parse the
        // saved copy.
        if (File.Exists(localPath))
        {
            FileData fd = new FileData();
            fd.text = File.ReadAllText(localPath);
            fd.bytes = File.ReadAllBytes(localPath);

            if(_fileCallback != null)
            {
                _fileCallback(CallbackProcessing(fd, fileBundles.IndexOf(_fileBundle)), _fileBundle.name);
            }

            if (log)
            {                

            }
        }
        else
        {
            if (log)
            {

            }
            //then from defaults
            //fetch the default version
            if (_fileBundle.defaultFile != null && _fileCallback != null)
            {
                // GetDefaultFile doesn't write cachedVersion; with no default file the callback is
                // never called at all.
                _fileCallback(GetDefaultFile(fileBundles.IndexOf(_fileBundle)), _fileBundle.name);
            }            
        }
        
       
    }


    /// <summary>
    /// assumes that the samples and the callbacks are passed in the same order as the Filebundles
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_samples"></param>
    /// <param name="_fileCallbacks"></param>
    public void DownloadOneAllSamples(int _index, string[] _samples, Action<T,string>[] _fileCallbacks)
    {
        // Samples and callbacks pair by position; a length mismatch starts no download.
        if(_samples.Length != _fileCallbacks.Length)
        {
            return;
        }
        for (int sam = 0; sam < _samples.Length; sam++)
        {
            // Every sample downloads the same bundle in parallel and saves to the same local path,
            // since the path depends only on the bundle name, so the last to finish is the copy
            // left on disk.
            StartCoroutine(DownloadSingle(_samples[sam],fileBundles[_index],_fileCallbacks[sam]));
        }   
    }

    public string SampleURL(E _fileBundle, string _sample)
    {
        string stringToReplace = sampleToReplace;
        string newString = _sample;
        // Without a token every sample maps to the plain bundle url.
        if (!string.IsNullOrEmpty(stringToReplace))
        {
            return _fileBundle.url.Replace(stringToReplace, newString);
        }
        else
        {
            return _fileBundle.url;
        }
    }

    public void UpdateURLs(string[,] _newURLs)
    {
        // _newURLs must have at least fileBundles.Count rows, column 0 holding a bundle name and
        // column 1 its new url; names matching no bundle are skipped.
        for (int i = 0; i < fileBundles.Count; i++)
        {
            int toChangeIndex = indexOfName(_newURLs[i, 0]);
            if(toChangeIndex == -1)
            {
                continue;
            }
            fileBundles[toChangeIndex].url = _newURLs[i, 1];
        }
    }

    /// <summary>
    /// USE THIS ONLY IF YOU ARE SURE THAT IT WILL BE DOWNLOADED , ELSE IT WILL RETURN THE DEFAULT ONE
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public T GetCachedFile(int _index = 0)
    {
        // Returns what CallbackProcessing last stored for this index, default(T) until then; an
        // index outside the bundle list throws.
        return cachedVersion[_index];        
    }

    public int indexOfName(string _name)
    {
        foreach (var item in fileBundles)
        {
            if(item.name == _name)
            {
                // Returns the index of the first bundle with that name, or -1 below if none
                // matches.
                return fileBundles.IndexOf(item);
            }
        }
        return -1;
    }

    protected string GetCompleteAndUniquePath(string _fileName)
    {
        string completePath;
        string localFolder;
        localFolder = string.Empty;
        localFolder = string.Format("{0}{1}", Application.persistentDataPath,"/CSV");
        // For name items and extension csv this gives <persistentDataPath>/CSVitems.csv.
        completePath = string.Format("{0}{1}.{2}", localFolder, _fileName, FileExtension);
        

        
        // The CSV folder is created on first use.
        if (!Directory.Exists(localFolder))
        {
            Directory.CreateDirectory(localFolder);
        }
        return completePath;
    }
}
