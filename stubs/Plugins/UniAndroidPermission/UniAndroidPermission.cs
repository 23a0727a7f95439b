// Stand-in for UniAndroidPermission: Android runtime permissions, answered as a desktop player would: every permission is granted.
using System;
using UnityEngine;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}

public class UniAndroidPermission : MonoBehaviour
{
    public static bool IsPermitted(AndroidPermission permission)
    {
        return true;
    }

    public static void RequestPremission(AndroidPermission permission, Action onAllow = null, Action onDeny = null)
    {
        if (onAllow != null)
            onAllow();
    }
}
