// Stand-in for the Unity engine: Shader, a named placeholder (global keywords and values kept).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> s_Keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public bool isSupported { get { return true; } }

        /// <summary>
        /// Any name yields a shader here; Unity gives null for a name it does not have.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
    }
}
