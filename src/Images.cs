using System;
using UnityEngine;

/// <summary>
/// Images.
/// References to assets that must to be included in the build.
/// </summary>
[Serializable]
public class Images
{
    /// <summary>
    /// Serialized reference that ties the skin asset into the build.
    /// </summary>
    public GUISkin reporterScrollerSkin;
}
