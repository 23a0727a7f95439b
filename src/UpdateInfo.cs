/*
 * Serializable update settings: a minimum version and two flags.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class UpdateInfo
{
    public string minimumVersion;
    public bool isRequired;
    public bool playForbidden;
}
