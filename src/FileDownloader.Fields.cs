using System.Collections.Generic;

public abstract partial class FileDownloader<T,E> : ServerReacher
{
    /// <summary>
    /// The files this downloader fetches, each with its url and bundled default.
    /// </summary>
    public List<E> fileBundles = new List<E>();

    public UrlCodification codification = UrlCodification.NONE;

    /// <summary>
    /// Part of each url that a sample name replaces (none: urls are used as they stand).
    /// </summary>
    public string sampleToReplace;

    /// <summary>
    /// When a download fails, the saved copy (or else the bundled default) is used.
    /// </summary>
    public bool getDiskFileIfError = true;

    public bool log;

    protected T[] cachedVersion;

    protected int downloaded;

    /// <summary>
    /// Extension of the saved copies.
    /// </summary>
    public abstract string FileExtension { get; set; }

    /// <summary>
    /// The bundled default of file _index.
    /// </summary>
    public abstract T GetDefaultFile(int _index);

    /// <summary>
    /// Turns a downloaded or saved file _index into its value.
    /// </summary>
    public abstract T CallbackProcessing(FileData _fileData, int _index);
}
