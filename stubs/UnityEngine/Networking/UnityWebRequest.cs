// Stand-in for the Unity engine: UnityWebRequest, answered at once from this machine's folder of the game's own hosts and the service's uploads (WebHosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The web as this machine serves it: a url's host is a folder of Folder (set by the Player), its path a file in
    /// it. A host with no folder (or no Folder) cannot be resolved, as offline; a file the host lacks is a 404.
    /// The host UploadsHost is the service's uploads, the folder uploads/ of the answers (AnswerFiles.Folder): a form
    /// posted to it is kept there under its file's name (Uploaded tells that name), and served back as any file.
    /// </summary>
    public static class WebHosts
    {
        public static string Folder { get; set; }

        public const string UploadsHost = "uploads.answers";

        /// <summary>Raised with the kept file's name when the uploads host takes an upload.</summary>
        public static event Action<string> Uploaded;

        static string HostFolder(string host)
        {
            if (host == UploadsHost)
                return AnswerFiles.Folder == null ? null : Directory.CreateDirectory(Path.Combine(AnswerFiles.Folder, "uploads")).FullName;
            return Folder == null || host == "" || !Directory.Exists(Path.Combine(Folder, host)) ? null : Path.Combine(Folder, host);
        }

        /// <summary>The file's bytes, or null with the error (and the HTTP code, 0 when the host is not reached).</summary>
        internal static byte[] Fetch(string url, out string error, out long code)
        {
            Uri uri;
            error = UnityWebRequest.OfflineError;
            code = 0;
            string folder = Uri.TryCreate(url ?? "", UriKind.Absolute, out uri) ? HostFolder(uri.Host) : null;
            if (folder == null)
                return null;
            string file = Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            code = File.Exists(file) ? 200 : 404;
            error = code == 200 ? null : "HTTP/1.1 404 Not Found";
            return code == 200 ? File.ReadAllBytes(file) : null;
        }

        /// <summary>
        /// A post: the uploads host keeps the file part of the multipart form (the part with a file name) and answers
        /// with no bytes; any other url answers as a get.
        /// </summary>
        internal static byte[] Post(string url, byte[] body, out string error, out long code)
        {
            Uri uri;
            string folder = Uri.TryCreate(url ?? "", UriKind.Absolute, out uri) && uri.Host == UploadsHost ? HostFolder(uri.Host) : null;
            if (folder == null)
                return Fetch(url, out error, out code);
            // Latin-1 keeps each byte a char, so the parts' bytes are cut out as they came.
            Encoding bytes = Encoding.GetEncoding(28591);
            string form = bytes.GetString(body ?? new byte[0]);
            int lineEnd = form.IndexOf("\r\n");
            int nameAt = form.IndexOf("filename=\"");
            int start = nameAt < 0 ? -1 : form.IndexOf("\r\n\r\n", nameAt);
            int end = lineEnd < 0 || start < 0 ? -1 : form.IndexOf("\r\n" + form.Substring(0, lineEnd), start);
            if (end < 0)
            {
                code = 400;
                error = "HTTP/1.1 400 Bad Request";
                return null;
            }
            nameAt += "filename=\"".Length;
            string name = Path.GetFileName(form.Substring(nameAt, form.IndexOf('"', nameAt) - nameAt));
            File.WriteAllBytes(Path.Combine(folder, name), bytes.GetBytes(form.Substring(start + 4, end - start - 4)));
            code = 200;
            error = null;
            if (Uploaded != null)
                Uploaded(name);
            return new byte[0];
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";
        public const string kHttpVerbHEAD = "HEAD";
        internal const string OfflineError = "Cannot resolve destination host";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        bool m_Sent;
        string m_Error;
        long m_Code;

        public UnityWebRequest() { method = kHttpVerbGET; }
        UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return m_Sent; } }
        public bool isNetworkError { get { return m_Sent && m_Code == 0; } }
        public bool isHttpError { get { return m_Code >= 400; } }
        public string error { get { return m_Error; } }
        public long responseCode { get { return m_Code; } }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Sent = true;
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            downloadHandler.data = (method == kHttpVerbPOST ? WebHosts.Post(url, uploadHandler != null ? uploadHandler.data : null, out m_Error, out m_Code)
                : WebHosts.Fetch(url, out m_Error, out m_Code)) ?? new byte[0];
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            op.Complete();
            return op;
        }
        [Obsolete] public AsyncOperation Send() { return SendWebRequest(); }
        public void Dispose() { }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE, null, null); }
        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData != null ? formData.data : new byte[0]));
        }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] m_Data = new byte[0];
        public byte[] data { get { return m_Data; } internal set { m_Data = value; } }
        public string text { get { return Encoding.UTF8.GetString(m_Data); } }
        public bool isDone { get { return true; } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public Texture2D texture { get { return null; } }
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
