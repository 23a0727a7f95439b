using System.IO;
using UnityEngine;

/// <summary>
/// Device queries the game makes through native code on the phone.
/// </summary>
public static class PlatformUtilsManager
{
    /// <summary>Free bytes on the drive that holds the save folder.</summary>
    public static ulong GetFileSystemFreeSpace()
    {
        string fullPath = Path.GetFullPath(Application.persistentDataPath);
        DriveInfo drive = new DriveInfo(Path.DirectorySeparatorChar == '/' ? fullPath : Path.GetPathRoot(fullPath));
        return (ulong)drive.AvailableFreeSpace;
    }
}
