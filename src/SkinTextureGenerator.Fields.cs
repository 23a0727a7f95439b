/*
 * Holds two material references, one named for Android.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkinTextureGenerator
{
    public Material rtMaterialAndroid;
    public Material instantiateRTMaterial;
}
