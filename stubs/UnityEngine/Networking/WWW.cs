// Stand-in for the Unity engine: WWW and WWWForm; a WWW is done on the next frame, answered as UnityWebRequest is (WebHosts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] m_Bytes;
        readonly string m_Error;
        readonly int m_Frame = Time.frameCount;

        public WWW(string url)
        {
            this.url = url;
            long code;
            m_Bytes = Networking.WebHosts.Fetch(url, out m_Error, out code) ?? new byte[0];
        }

        public string url { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return Time.frameCount > m_Frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return m_Error; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        /// <summary>
        /// An empty clip with no samples, not the fetched audio that Unity would decode.
        /// </summary>
        public AudioClip GetAudioClip() { return AudioClip.Create("", 0, 1, 44100, false); }
        /// <summary>
        /// Leaves the texture untouched in this stub, while Unity loads the fetched image into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) { }
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
    }

    // Builds a url-encoded (or multipart, with binary fields) request body.
    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        bool m_Multipart;
        const string Boundary = "----UnityFormBoundary";

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? "")));
            m_FileNames.Add(null);
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            m_Multipart = true;
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_FileNames.Add(fileName ?? "file.dat");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + Boundary + "\"" : "application/x-www-form-urlencoded" }
                };
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    string name = m_Fields[i].Key;
                    byte[] value = m_Fields[i].Value;
                    if (m_Multipart)
                    {
                        string head = "--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\""
                            + (m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"" : "") + "\r\n\r\n";
                        Write(ms, Encoding.UTF8.GetBytes(head));
                        Write(ms, value);
                        Write(ms, Encoding.UTF8.GetBytes("\r\n"));
                    }
                    else
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        Write(ms, Encoding.UTF8.GetBytes(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(value))));
                    }
                }
                if (m_Multipart) Write(ms, Encoding.UTF8.GetBytes("--" + Boundary + "--\r\n"));
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
    }
}
