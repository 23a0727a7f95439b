using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.IO;


public class CSVCompressedDownloader : FileDownloader<Dictionary<string, string[]>, CSVBundle>
{
    /// <summary>
    /// The setter ignores assignments, so the saved-file extension is fixed and ".bytes" paths are
    /// written as binary.
    /// </summary>
    public override string FileExtension
    {
        get
        {
            return "bytes";
        }
        set
        {

        }
    }
    public string GetFileName(int _index)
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
        // The bundled asset may be compressed or plain, so both are tried the same way as a
        // download.
        string csvText = TryToUncompressBytes(bundle.defaultFile.bytes);
        //if it could't be read, consider the text to be a raw file and read it
        if (csvText == null)
        {
            csvText = bundle.defaultFile.text;
        }

        return CSVReader.SplitCsvDictionary(csvText, bundle.startIndexCSV, bundle.keysAreRows);
    }
    public override Dictionary<string, string[]> CallbackProcessing(FileData _fileData, int _index)
    {
        CSVBundle bundle = fileBundles[_index];

        string csvText = TryToUncompressBytes(_fileData.bytes);
        //if it could't be read, consider the text to be a raw file and read it
        if (csvText == null)
        {
            csvText = _fileData.text;
        }

        var dict = CSVReader.SplitCsvDictionary(csvText, bundle.startIndexCSV, bundle.keysAreRows);

        // Keeps the parsed table so the cached-file getter returns it without reparsing.
        cachedVersion[_index] = dict;

        return dict;
    }

    /// <summary>
    /// Reads a 4-byte little-endian length prefix, then that many bytes, and tries LZ4 on them. If
    /// the prefix read throws, the data stays null and decompression is expected to throw too, so
    /// the whole input is returned as UTF-8 text.
    /// </summary>
    public string TryToUncompressBytes(byte[] bytes)
    {
        byte[] dataReadFromFile = null;
        string decodedText = null;
        try
        {
            using (MemoryStream m = new MemoryStream(bytes))
            {
                using (BinaryReader reader = new BinaryReader(m))
                {
                    // A prefix larger than the rest of the stream makes ReadBytes return fewer
                    // bytes rather than throw, so a plain file can still reach LZ4 with a
                    // truncated block.
                    Int32 bytesCount = reader.ReadInt32();
                    dataReadFromFile = reader.ReadBytes(bytesCount);
                }
            }
        }
        catch (Exception)
        {
        }
        byte[] uncompressedData = null;
        try
        {
            //If it fails it will throw an error and go into the Catch statement below.
            uncompressedData = DataCompressor.LZ4Decompress(dataReadFromFile);
        }
        catch (Exception)
        {
            //not compressed, give the raw text
            decodedText = Encoding.UTF8.GetString(bytes);
        }

        // Only a successful decompress overrides the raw-text fallback set in the catch.
        if (uncompressedData != null)
        {
            decodedText = Encoding.UTF8.GetString(uncompressedData);
        }
        return decodedText;
    }
}
