/*
 * Holds a static swatch texture shared by the class, plus the mask texture and texture that each
 * nested BlitData entry carries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class ClanBannerBlitter
{
    public static Texture2D swatchesTex;
}
public partial class ClanBannerBlitter
{
    partial class BlitData
    {
        public Texture maskTexture;
        public Texture texture;
    }
}
