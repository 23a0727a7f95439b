/*
 * Writes tick-stamped combat lines to a per-session text file under the persistent data path.
 * Awake sets the static instance, finds the ReplayManager that supplies ticks, builds the file
 * name and creates its folder. Outside developer-menu or debug builds, it switches recording and
 * console logging off.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.IO;


public partial class CombatLogger : MonoBehaviour
{
    public string fileName;
    public static CombatLogger instance;
    public bool logInConsoleToo;
    public bool recordFile;
    public ReplayManager replayManager;

    public static CombatLogger Instance{ [MethodImpl(MethodImplOptions.NoInlining)] get => instance; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
        replayManager = FindObjectOfType<ReplayManager>();
        string path = string.Empty;
        path = string.Format("{0}/Combat Logs For Development/", Application.persistentDataPath);
        // The name is stamped only to the minute, so sessions started within the same minute
        // append to one file.
        fileName = string.Format("{0}{1}{2}{3}", path, "Replay Log_", DateTime.Now.ToString("dd_MM_yyyy_HH_mm"), "_log.txt");
        DirectoryInfo directoryInfo = new DirectoryInfo(path);
        if (!directoryInfo.Exists)
        {
            directoryInfo.Create();
        }
        if (!DeveloperMenu.DeveloperMenuEnabled && !Debug.isDebugBuild)
        {
            recordFile = false;
            logInConsoleToo = false;
            return;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
    {
        instance = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Log(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            if (recordFile)
            {
                // Append mode keeps earlier lines, and the file is created on the first write.
                using (StreamWriter writer = new StreamWriter(fileName, true))
                {
                    // Needs the ReplayManager found in Awake. No space separates the tick prefix
                    // from the text.
                    var newLine = "[Tick: " + replayManager.GetCurrentTick() + "]" + text;
                    writer.WriteLine(newLine);
                }
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearLog()
    {
        if (recordFile)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            // Delete does nothing if no file was written yet.
            fileInfo.Delete();
        }
    }
}
