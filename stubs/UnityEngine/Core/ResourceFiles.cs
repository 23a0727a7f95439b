// Stand-in for the Unity engine: finds the game's src/ folder (with Resources/) by walking up from the program's folder.
using System;
using System.IO;

namespace UnityEngine
{
    internal static class ResourceFiles
    {
        static bool s_Searched;
        static string s_SourceRoot;

        // The first folder above the program holding src/Assembly-CSharp.csproj, as "<that>/src"; null if none.
        internal static string SourceRoot
        {
            get
            {
                if (!s_Searched)
                {
                    s_Searched = true;
                    for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                    {
                        if (File.Exists(Path.Combine(d.FullName, "src", "Assembly-CSharp.csproj")))
                        {
                            s_SourceRoot = Path.Combine(d.FullName, "src");
                            break;
                        }
                    }
                }
                return s_SourceRoot;
            }
        }

        internal static string ResourcesRoot { get { return SourceRoot == null ? null : Path.Combine(SourceRoot, "Resources"); } }
    }
}
