/*
 * Converts, copies and applies character skin settings. SkinConfig holds the colours, HSL values,
 * names and texture for one look, and SavableSkinConfig mirrors it with colours stored as Vector4
 * values. The manager is a lazily found or spawned singleton. ConfigureSkin builds the skin
 * texture and sets skin material values, then passes to ConfigureHelmetAndHair for shader and
 * colour setup. CreateRandomSkinConfig fills a config with colours derived from one randomly
 * picked base colour.
 */
using System;
using Gamelogic.Colors;
using UnityEngine;

public partial class SkinManager : MonoBehaviour
{
    [Serializable]
    public partial class SkinHSLConfig
    {
        /// <summary>
        /// Exact == comparison of the three HSL fields; passing null throws a
        /// NullReferenceException.
        /// </summary>
        public bool IsTheSame(SkinHSLConfig other)
        {
            return (skinHue == other.skinHue) && (skinSaturation == other.skinSaturation) && (skinLight == other.skinLight);
        }
    }

    [Serializable]
    public partial class SkinConfig
    {
        /// <summary>
        /// Copies the values from the scriptable object's embedded config rather than keeping a
        /// reference to the asset's object.
        /// </summary>
        public void SaveHSLConfig(SkinHSLScriptableObject _scriptableObject)
        {
            SaveHSLConfig(_scriptableObject.skinHSLConfig);
        }

        /// <summary>
        /// Copies the three values into this config's own instance, creating it first if absent, so
        /// the source object is never shared or altered.
        /// </summary>
        public void SaveHSLConfig(SkinHSLConfig _skinConfig)
        {
            if (skinHSLConfig == null)
                skinHSLConfig = new SkinHSLConfig();

            skinHSLConfig.skinHue = _skinConfig.skinHue;
            skinHSLConfig.skinSaturation = _skinConfig.skinSaturation;
            skinHSLConfig.skinLight = _skinConfig.skinLight;
        }

        /// <summary>
        /// Field-by-field copy of everything except skinTexture, which keeps its current value
        /// here.
        /// </summary>
        public void Clone(SkinConfig _origin)
        {
            hairName = _origin.hairName;
            beardName = _origin.beardName;
            tattooName = _origin.tattooName;
            // SkinHSLConfig is a class, so after this line both configs share one HSL object, and
            // a later SaveHSLConfig on either one changes both.
            skinHSLConfig = _origin.skinHSLConfig;
            smoothnessModifier = _origin.smoothnessModifier;
            helmetColor1 = _origin.helmetColor1;
            helmetColor2 = _origin.helmetColor2;
            helmetColor3 = _origin.helmetColor3;
            helmetColor4 = _origin.helmetColor4;

            colorMask1 = _origin.colorMask1;
            colorMask2 = _origin.colorMask2;
            colorMask3 = _origin.colorMask3;
            colorMask4 = _origin.colorMask4;
            colorMask5 = _origin.colorMask5;
            colorDetail = _origin.colorDetail;
            colorBandage = _origin.colorBandage;
            detailIndex = _origin.detailIndex;

            hairColor1 = _origin.hairColor1;
            hairColor2 = _origin.hairColor2;
            beardColor1 = _origin.beardColor1;
            beardColor2 = _origin.beardColor2;
            skinHSLScriptableObject = _origin.skinHSLScriptableObject;  
        }
    }

    public partial class SavableSkinConfig
    {
        public SavableSkinConfig() : base() { }

        /// <summary>
        /// Fills this instance from a live config, storing each Color as a Vector4 (x, y, z, w = r,
        /// g, b, a). It also clears the pending flag and returns this so the call can be chained.
        /// </summary>
        public SavableSkinConfig GetSavableSkinConfig(SkinConfig _skinConfig)
        {
            skinHSLScriptableObject = _skinConfig.skinHSLScriptableObject;
            colorMask1 = ColorToVector4(_skinConfig.colorMask1);
            colorMask2 = ColorToVector4(_skinConfig.colorMask2);
            colorMask3 = ColorToVector4(_skinConfig.colorMask3);
            colorMask4 = ColorToVector4(_skinConfig.colorMask4);
            colorMask5 = ColorToVector4(_skinConfig.colorMask5);
            colorDetail = ColorToVector4(_skinConfig.colorDetail);
            colorBandage = ColorToVector4(_skinConfig.colorBandage);
            detailIndex = _skinConfig.detailIndex;
            hairColor1 = ColorToVector4(_skinConfig.hairColor1);
            hairColor2 = ColorToVector4(_skinConfig.hairColor2);
            beardColor1 = ColorToVector4(_skinConfig.beardColor1);
            beardColor2 = ColorToVector4(_skinConfig.beardColor2);
            hairName = _skinConfig.hairName;
            beardName = _skinConfig.beardName;
            tattooName = _skinConfig.tattooName;
            // Reference copy, so the HSL object is shared with the source config.
            skinHSLConfig = _skinConfig.skinHSLConfig;
            helmetColor1 = ColorToVector4(_skinConfig.helmetColor1);
            helmetColor2 = ColorToVector4(_skinConfig.helmetColor2);
            helmetColor3 = ColorToVector4(_skinConfig.helmetColor3);
            helmetColor4 = ColorToVector4(_skinConfig.helmetColor4);
            smoothnessModifier = _skinConfig.smoothnessModifier;
            skinTexture = _skinConfig.skinTexture;
            endConfigurationNeeded = false;
            return this;
        }

        /// <summary>
        /// Copies only the mask, detail, bandage and helmet colours. The remaining fields are
        /// copied by EndConfiguration once ToggleConfigurationNeeded has armed it.
        /// </summary>
        public void PartialConfiguration(SkinConfig _skinConfig)
        {
            colorMask1 = ColorToVector4(_skinConfig.colorMask1);
            colorMask2 = ColorToVector4(_skinConfig.colorMask2);
            colorMask3 = ColorToVector4(_skinConfig.colorMask3);
            colorMask4 = ColorToVector4(_skinConfig.colorMask4);
            colorMask5 = ColorToVector4(_skinConfig.colorMask5);
            colorDetail = ColorToVector4(_skinConfig.colorDetail);
            colorBandage = ColorToVector4(_skinConfig.colorBandage);
            helmetColor1 = ColorToVector4(_skinConfig.helmetColor1);
            helmetColor2 = ColorToVector4(_skinConfig.helmetColor2);
            helmetColor3 = ColorToVector4(_skinConfig.helmetColor3);
            helmetColor4 = ColorToVector4(_skinConfig.helmetColor4);
        }

        /// <summary>
        /// Must run before EndConfiguration; otherwise that call returns without copying anything.
        /// </summary>
        public void ToggleConfigurationNeeded()
        {
            endConfigurationNeeded = true;
        }

        /// <summary>
        /// One-shot copy of the fields PartialConfiguration leaves out. The flag is cleared first,
        /// so a second call does nothing until the flag is toggled again.
        /// </summary>
        public void EndConfiguration(SkinConfig _skinConfig)
        {
            if (!endConfigurationNeeded)
                return;

            endConfigurationNeeded = false;
            skinHSLScriptableObject = _skinConfig.skinHSLScriptableObject;
            detailIndex = _skinConfig.detailIndex;
            hairColor1 = ColorToVector4(_skinConfig.hairColor1);
            hairColor2 = ColorToVector4(_skinConfig.hairColor2);
            beardColor1 = ColorToVector4(_skinConfig.beardColor1);
            beardColor2 = ColorToVector4(_skinConfig.beardColor2);
            hairName = _skinConfig.hairName;
            beardName = _skinConfig.beardName;
            tattooName = _skinConfig.tattooName;
            skinHSLConfig = _skinConfig.skinHSLConfig;
            smoothnessModifier = _skinConfig.smoothnessModifier;
            skinTexture = _skinConfig.skinTexture;
        }

        /// <summary>
        /// Builds a new SkinConfig from the stored Vector4 values. The HSL object, the scriptable
        /// object and the texture are passed by reference, not copied.
        /// </summary>
        public SkinConfig GetSkinConfig()
        {
            SkinConfig skinConfig = new SkinConfig();
            skinConfig.skinHSLScriptableObject = skinHSLScriptableObject;
            skinConfig.colorMask1 = Vector4ToColor(colorMask1);
            skinConfig.colorMask2 = Vector4ToColor(colorMask2);
            skinConfig.colorMask3 = Vector4ToColor(colorMask3);
            skinConfig.colorMask4 = Vector4ToColor(colorMask4);
            skinConfig.colorMask5 = Vector4ToColor(colorMask5);
            skinConfig.colorDetail = Vector4ToColor(colorDetail);
            skinConfig.colorBandage = Vector4ToColor(colorBandage);
            skinConfig.detailIndex = detailIndex;
            skinConfig.hairColor1 = Vector4ToColor(hairColor1);
            skinConfig.hairColor2 = Vector4ToColor(hairColor2);
            skinConfig.beardColor1 = Vector4ToColor(beardColor1);
            skinConfig.beardColor2 = Vector4ToColor(beardColor2);
            skinConfig.hairName = hairName;
            skinConfig.beardName = beardName;
            skinConfig.tattooName = tattooName;
            skinConfig.skinHSLConfig = skinHSLConfig;
            skinConfig.helmetColor1 = Vector4ToColor(helmetColor1);
            skinConfig.helmetColor2 = Vector4ToColor(helmetColor2);
            skinConfig.helmetColor3 = Vector4ToColor(helmetColor3);
            skinConfig.helmetColor4 = Vector4ToColor(helmetColor4);
            skinConfig.smoothnessModifier = smoothnessModifier;
            skinConfig.skinTexture = skinTexture;
            return skinConfig;
        }

        private Vector4 ColorToVector4(Color _color)
        {
            return new Vector4(_color.r, _color.g, _color.b, _color.a);
        }

        private Color Vector4ToColor(Vector4 _vector)
        {
            return new Color(_vector.x, _vector.y, _vector.z, _vector.w);
        }
    }

    /// <summary>
    /// Lazy singleton lookup: the cached instance, then any SkinManager in the scene, then a prefab
    /// loaded from Resources.
    /// </summary>
    public static SkinManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SkinManager>();

                if (instance == null)
                {
                    UnityEngine.Object prefab = Resources.Load("SkinManger");
                    if (prefab != null)
                    {
                        instance = (Instantiate(prefab) as GameObject).GetComponent<SkinManager>();
                        instance.name = "SkinManager";
                    }
                    else
                    {
                        // Nothing is cached on this path, so every later access repeats the scene
                        // search and the load until one succeeds.
                        return null;
                    }
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// A null helmet means no hiding and no helmet tint. Hair and beard are hidden by swapping in
    /// the HideObject shader rather than disabling the renderer.
    /// </summary>
    public void ConfigureHelmetAndHair(Material _hair, Material _beard, Material _eyebrows, EquipableItem _helmet, SkinConfig _skinConfig)
    {
        Material helmetMaterial = null;
        HelmetBools helmetBool = null;

        if (_helmet != null)
        {
            // The hide flags come from the item's prefab, not from the equipped instance.
            helmetBool = _helmet.itemPrefab.GetComponent<HelmetBools>();
        }

        // Only helmets with the NORMAL skin type are tinted. Reading Renderer.material gives this
        // renderer its own material instance, so the tint does not reach other users of the shared
        // material.
        if (_helmet != null && _helmet.itemPrefab.equipmentInfo.skin == GFFEquipableItemManager.Skin.NORMAL)
        {
            if (_helmet.GetComponent<MeshRenderer>() != null)
                helmetMaterial = _helmet.GetComponent<MeshRenderer>().material;
            else if (_helmet.GetComponent<SkinnedMeshRenderer>() != null)
                helmetMaterial = _helmet.GetComponent<SkinnedMeshRenderer>().material;
        }
        
        if (_hair != null)
        {
            if (helmetBool == null || !helmetBool.hideHair)
            {
                _hair.shader = Shader.Find("Reborn/Gladiators/Hair and Beard");
                _hair.SetColor("_Color1", _skinConfig.hairColor1);
                _hair.SetColor("_Color2", _skinConfig.hairColor2);
            }
            else
            {
                _hair.shader = Shader.Find("Unlit/HideObject");
            }
        }

        if (helmetMaterial != null)
        {
            helmetMaterial.SetColor("_Color1", _skinConfig.helmetColor1);
            helmetMaterial.SetColor("_Color2", _skinConfig.helmetColor2);
            helmetMaterial.SetColor("_Color3", _skinConfig.helmetColor3);
            helmetMaterial.SetColor("_Color4", _skinConfig.helmetColor4);
        }

        // The eyebrows use beardColor1 for both colour slots.
        if (_eyebrows != null)
        {
            _eyebrows.shader = Shader.Find("Reborn/Gladiators/Hair and Beard");
            _eyebrows.SetColor("_Color1", _skinConfig.beardColor1);
            _eyebrows.SetColor("_Color2", _skinConfig.beardColor1);
        }

        if (_beard != null)
        {
            if (helmetBool == null || !helmetBool.hideBeard)
            {
                _beard.shader = Shader.Find("Reborn/Gladiators/Hair and Beard");
                _beard.SetColor("_Color1", _skinConfig.beardColor1);
                _beard.SetColor("_Color2", _skinConfig.beardColor2);

                // When a visible beard is set up, the eyebrows set above are hidden. They stay
                // visible when there is no beard material or when the helmet hides the beard.
                if (_eyebrows != null)
                {
                    _eyebrows.shader = Shader.Find("Unlit/HideObject");
                }
            }
            else
            {
                _beard.shader = Shader.Find("Unlit/HideObject");
            }
        }
    }

    /// <summary>
    /// A non-null _diffuse overrides the material's own _MainTex as the base for the generated
    /// texture. The SkinTextureGenerator must sit on this same GameObject, or the call below throws
    /// a NullReferenceException.
    /// </summary>
    public void ConfigureSkin(Material _originalSkin, Material _hair, Material _beard, Material _eyebrows, EquipableItem _helmet, Texture _mask, Texture _tatoos, ref SkinConfig _skinConfig, Texture _diffuse = null)
    {
        SkinTextureGenerator skinTextureGenerator = GetComponent<SkinTextureGenerator>();

        Texture diffuse;

        if(_diffuse == null)
        {
            diffuse = _originalSkin.GetTexture("_MainTex");
        } else
        {
            diffuse = _diffuse;
        }

        skinTextureGenerator.GetSkinTexture(diffuse, _mask, _tatoos, ref _skinConfig);
        // Reads skinTexture only after the generator call, which receives the config by ref, so
        // these two lines must keep this order.
        _originalSkin.mainTexture = _skinConfig.skinTexture;
        _originalSkin.SetFloat("_SmoothnessModifier", _skinConfig.smoothnessModifier);

        _originalSkin.SetColor("_ColorTattoo", _skinConfig.colorDetail);
        _originalSkin.SetColor("_ColorBandages", _skinConfig.colorBandage);

        ConfigureHelmetAndHair(_hair, _beard, _eyebrows, _helmet, _skinConfig);
    }

    /// <summary>
    /// Copies references to each asset's embedded config, so edits to the result change the assets'
    /// objects. An empty input gives an empty array.
    /// </summary>
    public SkinHSLConfig[] ScriptableToConfig(SkinHSLScriptableObject[] _scriptableConfigs)
    {
        SkinHSLConfig[] skinConfigs = new SkinHSLConfig[_scriptableConfigs.Length];

        for (int i = 0; i < _scriptableConfigs.Length; i++)
        {
            skinConfigs[i] = _scriptableConfigs[i].skinHSLConfig;
        }

        return skinConfigs;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the pick is always a valid
    /// index. An empty colour array throws an exception. Masks 2 and 3 are hue-shifted from mask 1,
    /// and mask 4 from mask 2, so all four stay related to the base colour.
    /// </summary>
    public void CreateRandomSkinConfig(ref SkinConfig _config, float _tattooChances, Color[] _baseColorsForRandom, Color[] _hairColors)
    {
        ColorHSL colorM1 = new ColorHSL(_baseColorsForRandom[UnityEngine.Random.Range(0, _baseColorsForRandom.Length)]);

        ColorHSL colorM3 = ColorHSLOffset(colorM1, mask3AngleOffset);
        colorM3 = colorM3.WithLuminanceOffset(UnityEngine.Random.Range(-0.15f, 0.15f));
        ColorHSL colorM2 = ColorHSLOffset(colorM1, mask2AngleOffset);
        colorM2 = colorM2.WithSaturationOffset(UnityEngine.Random.Range(-0.1f, 0.1f));
        ColorHSL colorM4 = ColorHSLOffset(colorM2, mask4AngleOffset);
        colorM4 = colorM4.WithLuminanceOffset(UnityEngine.Random.Range(-0.15f, 0.15f));

        // Starting from white gives a grey whose brightness alone is random.
        ColorHSL colorM5 = new ColorHSL(Color.white);
        colorM5 = colorM5.WithLuminance(UnityEngine.Random.Range(0.1f, 0.8f));

        // Debug builds with testMask set replace all five masks with fixed colours. Note the index
        // order: index 1 goes to mask 2 and index 2 to mask 3.
        if (testMask && Debug.isDebugBuild)
        {
            colorM1 = new ColorHSL(testMaskColors[0]);
            colorM3 = new ColorHSL(testMaskColors[2]);
            colorM2 = new ColorHSL(testMaskColors[1]);
            colorM4 = new ColorHSL(testMaskColors[3]);
            colorM5 = new ColorHSL(testMaskColors[4]);
        }

        _config.colorMask1 = colorM1.Color;
        _config.colorMask3 = colorM3.Color;
        _config.colorMask2 = colorM2.Color;
        _config.colorMask4 = colorM4.Color;
        _config.colorMask5 = colorM5.Color;

        colorPalleteTatoo.Generate();
        _config.colorDetail = colorPalleteTatoo.palette.colors[0];

        ColorHSL colorBandage = new ColorHSL(Color.white);
        // Built from colorM5, so the bandage shares mask 5's hue and saturation and gets its own
        // random luminance.
        colorBandage = colorM5.WithLuminance(UnityEngine.Random.Range(0.1f, 0.8f));
        _config.colorBandage = colorBandage.Color;

        _config.hairColor1 = _hairColors[UnityEngine.Random.Range(0, _hairColors.Length)];
        ColorHSL colorHair2 = new ColorHSL(_config.hairColor1);
        // The second hair colour is shifted by about 17 degrees, in either direction, from the
        // first. The beard then copies both hair colours.
        colorHair2 = ColorHSLOffset(colorHair2, 17);

        colorHair2 = colorHair2.WithLuminance(UnityEngine.Random.Range(0.2f, 1f));
        _config.hairColor2 = colorHair2.Color;
        _config.beardColor1 = _config.hairColor1;
        _config.beardColor2 = _config.hairColor2;


        // The first three helmet colours reuse masks 1, 3 and 2 in that order.
        _config.helmetColor1 = _config.colorMask1;
        _config.helmetColor2 = _config.colorMask3;
        _config.helmetColor3 = _config.colorMask2;

        // Unlike the other offsets, this one skips ColorHSLOffset, so it gets no jitter, no random
        // direction and no division by 360.
        ColorHSL helmetM3 = colorM2.WithHueOffset(15);
        helmetM3 = helmetM3.WithLuminance(UnityEngine.Random.Range(0.2f, 1f));
        _config.helmetColor4 = helmetM3.Color;
    }

    /// <summary>
    /// Turns an offset in degrees into a fraction of a full turn, adds up to 10% random extra, and
    /// picks the direction at random. Example: offset 30 with a random 0.5 gives 31.5, and 31.5 /
    /// 360 = 0.0875. If flipped, it becomes 328.5, and 328.5 / 360 = 0.9125.
    /// </summary>
    private ColorHSL ColorHSLOffset(ColorHSL _colorHSL, float _offset)
    {
        float newHueOffset = _offset;

        newHueOffset += UnityEngine.Random.Range(0f, 1f) * _offset / 10;

        // The integer range covers 1 to 99, so the flip happens for 51 to 99: 49 chances in 99,
        // slightly under half.
        if (UnityEngine.Random.Range(1, 100) > 50)
        {
            // 360 minus the angle is the same shift the other way around the hue wheel.
            newHueOffset = 360 - newHueOffset;
        }

        newHueOffset /= 360;

        return _colorHSL.WithHueOffset(newHueOffset);
    }
}
