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
        DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath)));
        return (ulong)drive.AvailableFreeSpace;
    }
}
