/*
 * Fields of SkinManager and its three nested config types. SkinConfig and SavableSkinConfig carry
 * the same skin settings: texture, five mask colors, bandage and detail colors with a detail
 * index, hair and beard names and colors, a tattoo name, a smoothness modifier and HSL data.
 * SavableSkinConfig differs in two ways: it stores the four helmet colors as Vector4 and adds an
 * endConfigurationNeeded flag. SkinHSLConfig is the hue, saturation and lightness set that both
 * reference, directly and through a SkinHSLScriptableObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkinManager
{
    public Gamelogic.Colors.PaletteGenerator colorPalleteTatoo;
    public Color[] testMaskColors;
    /// <summary>
    /// Static, so one reference is shared by every caller; whichever code assigns it decides which
    /// SkinManager it points to.
    /// </summary>
    public static SkinManager instance;
    /// <summary>
    /// Offsets exist for masks 2 to 4 only; mask 1 has none.
    /// </summary>
    public float mask2AngleOffset;
    public float mask3AngleOffset;
    public float mask4AngleOffset;
    public bool testMask;

    public partial class SavableSkinConfig
    {
        public Texture skinTexture;
        public Color beardColor1;
        public Color beardColor2;
        public string beardName;
        public Color colorBandage;
        public Color colorDetail;
        public Color colorMask1;
        public Color colorMask2;
        public Color colorMask3;
        public Color colorMask4;
        public Color colorMask5;
        public int detailIndex;
        public bool endConfigurationNeeded;
        public Color hairColor1;
        public Color hairColor2;
        public string hairName;
        /// <summary>
        /// Vector4 here where SkinConfig uses Color. Unity converts between the two implicitly,
        /// mapping r, g, b, a to x, y, z, w.
        /// </summary>
        public Vector4 helmetColor1;
        public Vector4 helmetColor2;
        public Vector4 helmetColor3;
        public Vector4 helmetColor4;
        public SkinManager.SkinHSLConfig skinHSLConfig;
        public SkinHSLScriptableObject skinHSLScriptableObject;
        public float smoothnessModifier;
        public string tattooName;
    }

    public partial class SkinConfig
    {
        public Color beardColor1;
        public Color beardColor2;
        public string beardName;
        public Color colorBandage;
        public Color colorDetail;
        public Color colorMask1;
        public Color colorMask2;
        public Color colorMask3;
        public Color colorMask4;
        public Color colorMask5;
        public int detailIndex;
        public Color hairColor1;
        public Color hairColor2;
        public string hairName;
        public Color helmetColor1;
        public Color helmetColor2;
        public Color helmetColor3;
        public Color helmetColor4;
        public SkinManager.SkinHSLConfig skinHSLConfig;
        public SkinHSLScriptableObject skinHSLScriptableObject;
        public Texture skinTexture;
        public float smoothnessModifier;
        public string tattooName;
    }

    public partial class SkinHSLConfig
    {
        public float skinHue;
        public float skinLight;
        public float skinSaturation;
    }
}
