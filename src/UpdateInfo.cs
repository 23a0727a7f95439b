using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

using Core.Extensions;

[Serializable]
public class UpdateInfo
{
    public string minimumVersion;
    public bool isRequired;
    public bool playForbidden;
}
