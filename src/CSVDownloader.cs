/*
 * Parses plain-text CSV bundles into dictionaries of string arrays, splitting with each bundle's
 * startIndexCSV and keysAreRows. Downloaded or disk files are parsed from their text and cached
 * under the bundle's index, while default files are parsed but not cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSVDownloader : FileDownloader<Dictionary<string, string[]>, CSVBundle>
{
    /// <summary>
    /// Returning csv names the local copy with a .csv extension, so the base class saves downloads
    /// as text, not raw bytes.
    /// </summary>
    public override string FileExtension {
        get {
                return "csv"; 
        }
        set
        {
                
        }
    }
    public  string GetFileName(int _index)
    {
        return fileBundles[_index].name;
    }
    public override Dictionary<string, string[]> GetDefaultFile(int _index)
    {
        //get the default file text (not bytes)
        CSVBundle bundle = fileBundles[_index];
        if (bundle.defaultFile == null)
        {
            return null;
        }
        return CSVReader.SplitCsvDictionary(bundle.defaultFile.text, bundle.startIndexCSV, bundle.keysAreRows);


    }
    public override Dictionary<string, string[]> CallbackProcessing(FileData _fileData, int _index)
    {
        CSVBundle bundle = fileBundles[_index];

        var dict = CSVReader.SplitCsvDictionary(_fileData.text, bundle.startIndexCSV, bundle.keysAreRows);
        
        cachedVersion[_index] = dict;

        return dict;
    }
    
}
