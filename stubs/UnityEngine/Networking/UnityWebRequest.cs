// Stand-in for the Unity engine: UnityWebRequest, answered at once from this machine's folder of the game's own hosts (WebHosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The web as this machine serves it: a url's host is a folder of Folder (set by the Player), its path a file in
    /// it. A host with no folder (or no Folder) cannot be resolved, as offline; a file the host lacks is a 404.
    /// </summary>
    public static class WebHosts
    {
        public static string Folder { get; set; }

        /// <summary>The file's bytes, or null with the error (and the HTTP code, 0 when the host is not reached).</summary>
        internal static byte[] Fetch(string url, out string error, out long code)
        {
            Uri uri;
            error = UnityWebRequest.OfflineError;
            code = 0;
            if (Folder == null || !Uri.TryCreate(url ?? "", UriKind.Absolute, out uri) || uri.Host == "" || !Directory.Exists(Path.Combine(Folder, uri.Host)))
                return null;
            string file = Path.Combine(Folder, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            code = File.Exists(file) ? 200 : 404;
            error = code == 200 ? null : "HTTP/1.1 404 Not Found";
            return code == 200 ? File.ReadAllBytes(file) : null;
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
            downloadHandler.data = WebHosts.Fetch(url, out m_Error, out m_Code) ?? new byte[0];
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
