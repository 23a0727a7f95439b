// Stand-in for the Unity engine: SystemInfo, this machine as the device (a stable unique identifier per machine).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string s_Id;

        // A hash of the machine id (or host and user names): the same on every run of this machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    string seed = null;
                    foreach (string f in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                        if (seed == null && File.Exists(f)) seed = File.ReadAllText(f).Trim();
                    if (string.IsNullOrEmpty(seed)) seed = Environment.MachineName + "/" + Environment.UserName;
                    using (SHA1 sha = SHA1.Create())
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(seed))) sb.Append(b.ToString("x2"));
                        s_Id = sb.ToString();
                    }
                }
                return s_Id;
            }
        }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string processorType { get { return "x86_64"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
        public static bool SupportsTextureFormat(TextureFormat format) { return true; }
    }
}
