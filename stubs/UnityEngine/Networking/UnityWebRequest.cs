// Stand-in for the Unity engine: UnityWebRequest; there is no network, so every request fails at once as offline.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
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
        public bool isNetworkError { get { return m_Sent; } }
        public bool isHttpError { get { return false; } }
        public string error { get { return m_Sent ? OfflineError : null; } }
        public long responseCode { get { return 0; } }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Sent = true;
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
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
        // Nothing was received.
        public byte[] data { get { return new byte[0]; } }
        public string text { get { return ""; } }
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
