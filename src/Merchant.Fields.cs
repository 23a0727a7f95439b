/*
 * Gives Merchant two arrays of object names to toggle when locked, a GameObject with its name and
 * animation name, and an unlock sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Merchant
{
    /// <summary>
    /// Has no initializer, so this array, like the one below, is null until it is assigned.
    /// </summary>
    public string[] objectsToDisableWhenLocked;
    public string[] objectsToEnableWhenLocked;
    public string tordoAnimationName;
    public GameObject tordoGameObject;
    public string tordoName;
    public AudioClip unlockBuildingSound;
}
