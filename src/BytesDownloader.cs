/*
 * Gives each bundle's file as raw bytes, from its default asset or read back from disk.
 */
using System.IO;

public class BytesDownloader : FileDownloader<byte[], FileBundle>{
    
    public override string FileExtension{ get => "csv"; set { } }
    
    public override byte[] GetDefaultFile (int _index){
        return fileBundles[_index].defaultFile.bytes;
    }
    
    public override byte[] CallbackProcessing (FileData _fileData, int _index){
        // Reads the whole file at the bundle's unique saved path.
        return File.ReadAllBytes(GetCompleteAndUniquePath(fileBundles[_index].name));
    }
}
