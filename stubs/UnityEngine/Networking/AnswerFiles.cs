// Stand-in for the online services' servers (the game's service, analytics engagements, remote settings): the folder of answer files that a setting names.
using System.IO;
using System.Linq;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The servers' answers as a user wrote them: a file a request, under Folder (set by the Player from the
    /// environment variable GAME_ANSWERS_FOLDER). With no Folder, or no file for a request, a stand-in answers
    /// as it does with no server.
    /// </summary>
    public static class AnswerFiles
    {
        public static string Folder { get; set; }

        /// <summary>The text of the answer file at the path under Folder, or null.</summary>
        public static string Read(string path)
        {
            string file = Folder == null || string.IsNullOrEmpty(path) ? null : Path.Combine(Folder, path);
            return file != null && File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>The paths under Folder of the answer files in one of its folders, in name order.</summary>
        public static string[] List(string folder)
        {
            string dir = Folder == null ? null : Path.Combine(Folder, folder);
            if (dir == null || !Directory.Exists(dir))
                return new string[0];
            return Directory.GetFiles(dir, "*.json").OrderBy(f => f, System.StringComparer.Ordinal)
                .Select(f => Path.Combine(folder, Path.GetFileName(f))).ToArray();
        }
    }
}
