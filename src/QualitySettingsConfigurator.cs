/*
 * Holds one set of graphics choices and pushes them into Unity's global rendering state: graphics
 * tier, shader LOD ceiling, quality level, texture limit and the rim shader keywords. It also
 * exposes flags and city crowd caps for other code to read. SetQuality picks every value from a
 * preset and then writes the result into GameFSM.userSaveGame. ApplySavedConfig rebuilds the
 * values from that save data, but only once the player has changed graphics options. Both paths
 * raise OnQualityChange after applying, so listeners read a finished configuration.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

public partial class QualitySettingsConfigurator : MonoBehaviour
{
	/// <summary>
	/// Listeners receive the configurator itself and read its properties rather than getting values
	/// passed in.
	/// </summary>
	public delegate void QualityChangeDelegate(QualitySettingsConfigurator _configurator);

	/// <summary>Graphics presets, lowest to highest, and the Android default.</summary>
	public enum QualitySelector
	{
		Quality0,
		Quality1,
		Quality2,
		Quality3,
		Quality4,
		Quality5,
		QualityAndroidBase
	}

	/// <summary>
	/// Cached by Initialize or found lazily by Instance.
	/// </summary>
	private static QualitySettingsConfigurator instance;
	/// <summary>
	/// Makes Initialize run only once per component.
	/// </summary>
	private bool initialized;
	/// <summary>Applies the saved options even when the player never changed them.</summary>
	public bool testModeEnable;
	/// <summary>A device below the supported range: lowest settings at half resolution.</summary>
	public bool unSupported;

	public event QualityChangeDelegate OnQualityChange;
	public QualitySelector Quality{ get; private set; }
	public bool UseRTAntialiasing{ get; private set; }
	public bool UseMSAA{ get; private set; }
	public bool UseFXAA{ get; private set; }
	public bool UseHDR{ get; private set; }
	public bool UseDOF{ get; private set; }
	public bool UseBeautify{ get; private set; }
	public int MaxNumberOfSlavesInCity{ get; private set; }
	public int MaxNumberOfFightersInCity{ get; private set; }
	public bool UseUnlitForScenario{ get; private set; }
	/// <summary>
	/// Fraction of the screen resolution to render at. ApplySavedConfig clamps it to the screen
	/// width, but SetQuality stores it as given.
	/// </summary>
	public float resolutionMultiplier{ get; private set; }

	static float IOS_RESOLUTION_MULTIPLIER_FOR_MID_DEVICES;
	public static float HALF_RESOLUTION_MULTIPLIER;
	public static float MID_RESOLUTION_MULTIPLIER;
	static float MIN_HORIZONTAL_RESOLUTION;
	static float MAX_HORIZONTAL_RESOLUTION;

    /// <summary>
    /// Half and three-quarter multipliers, plus the 960 to 1920 pixel band that
    /// ClampResolutionMultiplier keeps the scaled width inside.
    /// </summary>
    static QualitySettingsConfigurator()
    {
        HALF_RESOLUTION_MULTIPLIER = 0.5f;
        MID_RESOLUTION_MULTIPLIER = 0.75f;
        IOS_RESOLUTION_MULTIPLIER_FOR_MID_DEVICES = 0.9375f;
        MIN_HORIZONTAL_RESOLUTION = 960.0f;
        MAX_HORIZONTAL_RESOLUTION = 1920.0f;
    }

	/// <summary>
	/// Falls back to searching the scene for the first active configurator, so it can still return
	/// null when none exists.
	/// </summary>
	public static QualitySettingsConfigurator Instance
	{
		get
		{
			if (instance == null)
            {
                instance = FindObjectOfType<QualitySettingsConfigurator>();
			}
			return instance;
		}
	}

	public void Initialize()
	{
		if (initialized)
		{
			return;
		}
		// Reset first so the multiplier stays at full resolution if ApplySavedConfig returns early
		// because no options were saved.
		resolutionMultiplier = 1.0f;
		instance = this;
		instance = Instance;
		ApplySavedConfig();
		initialized = true;
	}

	/// <summary>
	/// Uses the player's saved options when they exist, otherwise the Android base preset at full
	/// resolution.
	/// </summary>
	void DetectQuality()
	{
		resolutionMultiplier = 1.0f;
		QualitySelector LQualitySelector = QualitySelector.QualityAndroidBase;

		if(GameFSM.userSaveGame.hasChangedGraphicOptions || testModeEnable)
		{
			ApplySavedConfig();
			return;
		}
        else
            SetQuality(LQualitySelector, resolutionMultiplier);
	}

    /// <summary>
    /// Always reports false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool isIpad()
    {
        return false;
    }

	/// <summary>
	/// Resets the LOD ceiling to unlimited, then fills in every setting from the preset. When
	/// unSupported is set, the selector is ignored: the lowest quality level and half resolution
	/// are used, and both city caps are zero.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetQuality(QualitySelector _quality, float _resolutionMultiplier)
	{
		Quality = _quality;
		resolutionMultiplier = _resolutionMultiplier;
		Shader.globalMaximumLOD = int.MaxValue;
		if (unSupported)
		{
			Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
			Shader.globalMaximumLOD = 100;
			QualitySettings.SetQualityLevel(0, true);
			ToggleRim(false);
			UseRTAntialiasing = false;
			UseMSAA = false;
			UseFXAA = false;
			UseBeautify = false;
			UseHDR = false;
			MaxNumberOfSlavesInCity = 0;
			MaxNumberOfFightersInCity = 0;
			UseDOF = false;
			UseUnlitForScenario = true;
			resolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
		}
		else
		{
			switch(Quality)
			{
			// Quality0 and Quality1 differ only in the slave cap, 2 versus 5.
			case QualitySelector.Quality0:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
				Shader.globalMaximumLOD = 550;
				QualitySettings.SetQualityLevel(2, true);
				ToggleRim(false);
				UseRTAntialiasing = false;
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = false;
				MaxNumberOfSlavesInCity = 2;
				MaxNumberOfFightersInCity = 2;
				UseDOF = false;
				UseUnlitForScenario = true;
				QualitySettings.masterTextureLimit = 1;
				break;
			case QualitySelector.Quality1:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
				Shader.globalMaximumLOD = 550;
				QualitySettings.SetQualityLevel(2, true);
				ToggleRim(false);
				UseRTAntialiasing = false;
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = false;
				MaxNumberOfSlavesInCity = 5;
				MaxNumberOfFightersInCity = 2;
				UseDOF = false;
				UseUnlitForScenario = true;
				QualitySettings.masterTextureLimit = 1;
				break;
			// Same as Quality1 except Tier2 and HDR on. Like Quality2 to Quality5, it leaves
			// masterTextureLimit at whatever it was before.
			case QualitySelector.QualityAndroidBase:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier2;
				Shader.globalMaximumLOD = 550;
				QualitySettings.SetQualityLevel(2, true);
				ToggleRim(false);
				UseRTAntialiasing = false;
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = true;
				MaxNumberOfSlavesInCity = 5;
				MaxNumberOfFightersInCity = 2;
				UseDOF = false;
				UseUnlitForScenario = true;
				break;
			case QualitySelector.Quality2:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier2;
				QualitySettings.SetQualityLevel(3, true);
				Shader.globalMaximumLOD = int.MaxValue;
				ToggleRim(true);
				UseRTAntialiasing = false;
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = true;
				MaxNumberOfSlavesInCity = 7;
				MaxNumberOfFightersInCity = 4;
				UseDOF = false;
				UseUnlitForScenario = false;
				break;
			case QualitySelector.Quality3:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier3;
				Shader.globalMaximumLOD = int.MaxValue;
				QualitySettings.SetQualityLevel(3, true);
				ToggleRim(true);
				UseRTAntialiasing = true;
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = true;
				MaxNumberOfSlavesInCity = 10;
				MaxNumberOfFightersInCity = 10;
				UseDOF = true;
				UseUnlitForScenario = false;
				break;
			case QualitySelector.Quality4:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier3;
				QualitySettings.SetQualityLevel(4, true);
				UseRTAntialiasing = true;
				ToggleRim(true);
				UseMSAA = false;
				UseFXAA = false;
				UseBeautify = false;
				UseHDR = true;
				MaxNumberOfSlavesInCity = 10;
				MaxNumberOfFightersInCity = 12;
				UseDOF = true;
				Shader.globalMaximumLOD = int.MaxValue;
				UseUnlitForScenario = false;
				break;
			case QualitySelector.Quality5:
				Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier3;
				Shader.globalMaximumLOD = int.MaxValue;
				QualitySettings.SetQualityLevel(4, true);
				UseRTAntialiasing = true;
				ToggleRim(true);
				UseMSAA = false;
				UseFXAA = true;
				UseBeautify = true;
				UseHDR = true;
				MaxNumberOfSlavesInCity = 10;
				MaxNumberOfFightersInCity = 12;
				UseDOF = true;
				UseUnlitForScenario = false;
				break;
			}
		}
		// Saving comes after every value is set, so the save reflects this preset. For example,
		// unSupported stores shadowQuality 0 and multiplier code 0.
		SaveGraphicSettings();
		if (OnQualityChange != null)
		{
			OnQualityChange(this);
		}
	}

	/// <summary>
	/// Computes a clamped value without storing it. For example, a 1280-wide screen at 0.5 gives
	/// 640, below 960, so the result is 0.5 × 960/640 = 0.75. A 2560-wide screen at 1.0 gives 2560,
	/// so the result is 1920/2560 = 0.75.
	/// </summary>
	float ClampResolutionMultiplier()
	{
		float LResolutionMultiplier = resolutionMultiplier;
		float LHorizontalResolution;
		LHorizontalResolution = Screen.width * resolutionMultiplier;

		if (LHorizontalResolution < MIN_HORIZONTAL_RESOLUTION)
		{
			float LHorizontalResolutionToUseWhenWeAreClamped;
			LHorizontalResolutionToUseWhenWeAreClamped = MIN_HORIZONTAL_RESOLUTION / LHorizontalResolution;
			LResolutionMultiplier *= LHorizontalResolutionToUseWhenWeAreClamped;
		}
		else if (LHorizontalResolution > MAX_HORIZONTAL_RESOLUTION)
		{
			LResolutionMultiplier *= MAX_HORIZONTAL_RESOLUTION / LHorizontalResolution;
		}
		return LResolutionMultiplier;
	}

	/// <summary>
	/// Rebuilds the settings from the save flags. It reads GameFSM.userSaveGame without a null
	/// check, so the save must already exist. It does not write back to the save.
	/// </summary>
	public void ApplySavedConfig()
	{
		if (!GameFSM.userSaveGame.hasChangedGraphicOptions)
		{
			return;
		}

		UseRTAntialiasing = GameFSM.userSaveGame.hqShaders;
		UseUnlitForScenario = !GameFSM.userSaveGame.hqShaders;

		// Depth of field is on only when both antialiasing options are saved as on.
		UseDOF = GameFSM.userSaveGame.antialiasingCity && GameFSM.userSaveGame.antialiasingCombat;
		UseMSAA = GameFSM.userSaveGame.antialiasingCity;
		UseFXAA = GameFSM.userSaveGame.antialiasingCombat;
		UseBeautify = GameFSM.userSaveGame.beautify;
		UseHDR = GameFSM.userSaveGame.hdr;
		// HDR with high-quality shaders gives Tier3, HDR alone gives Tier2, and anything without
		// HDR gives Tier1.
		if (UseHDR && GameFSM.userSaveGame.hqShaders)
		{
			Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier3;
		}
		else if (UseHDR && !GameFSM.userSaveGame.hqShaders)
		{
			Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier2;
		}
		else
		{
			Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
		}

		if (GameFSM.userSaveGame.hqShaders)
		{
			ToggleRim(true);
			Shader.globalMaximumLOD = int.MaxValue;
		}
		else
		{
			ToggleRim(false);
			Shader.globalMaximumLOD = 550;
		}
		if (GameFSM.userSaveGame.multipleGladiatorsCity)
		{
			MaxNumberOfSlavesInCity = 10;
			MaxNumberOfFightersInCity = 10;

		}
		else
		{
			MaxNumberOfSlavesInCity = 5;
			MaxNumberOfFightersInCity = 2;
		}

		// Saved values 0 to 2 select quality levels 2 to 4. Any other value leaves the current
		// level unchanged.
		switch (GameFSM.userSaveGame.shadowQuality)
		{
		case 0:
			QualitySettings.SetQualityLevel(2, true);
			break;
		case 1:
			QualitySettings.SetQualityLevel(3, true);
			break;
		case 2:
			QualitySettings.SetQualityLevel(4, true);
			break;
		}

		if (GameFSM.userSaveGame.hdTextures)
			QualitySettings.masterTextureLimit = 0;
		else
			QualitySettings.masterTextureLimit = 1;

		// The saved code is turned into a multiplier and then fitted to the current screen width.
		resolutionMultiplier = GetSavedResolutionMultiplier();
		resolutionMultiplier = ClampResolutionMultiplier();

		if (OnQualityChange != null)
		{
			OnQualityChange(this);
		}
	}

	/// <summary>
	/// Maps the saved code 0, 1 or 2 to 0.5, 0.75 or 1. Any other code yields 0.
	/// </summary>
	public float GetSavedResolutionMultiplier()
	{
		float LResolutionMultiplier;
		switch (GameFSM.userSaveGame.resolutionMultiplier)
		{
		case 0:
			LResolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
			break;
		case 1:
			LResolutionMultiplier = MID_RESOLUTION_MULTIPLIER;
			break;
		case 2:
			LResolutionMultiplier = 1f;
			break;
		default:
			LResolutionMultiplier = 0;
			break;
		}
		return LResolutionMultiplier;
	}

	/// <summary>
	/// Reverses GetSavedResolutionMultiplier using midpoints: below 0.6 gives 0, above 0.8 gives 2.
	/// A clamped value such as 0.9 therefore saves as 2.
	/// </summary>
	int ConvertCurrentResolutionMultiplierToSavable()
	{
		int LConvertedResolutionMultiplier;
		if (resolutionMultiplier < 0.6f)
		{
			LConvertedResolutionMultiplier = 0;
		}
		else if(resolutionMultiplier > 0.8f)
		{
			LConvertedResolutionMultiplier = 2;
		}
		else
		{
			LConvertedResolutionMultiplier = 1;
		}
		return LConvertedResolutionMultiplier;
	}
	
	/// <summary>
	/// Writes the current values into the save object. It does nothing when no save exists yet.
	/// </summary>
	public void SaveGraphicSettings()
	{
        if (GameFSM.userSaveGame == null)
            return;

		int LQualityLevel;
		// HD textures are recorded only when no mip levels are dropped.
		if(QualitySettings.masterTextureLimit == 0)
		{
			GameFSM.userSaveGame.hdTextures = true;
		}
		else
		{
			GameFSM.userSaveGame.hdTextures = false;
		}
		GameFSM.userSaveGame.antialiasingCity = UseMSAA;
		GameFSM.userSaveGame.antialiasingCombat = UseFXAA;
		LQualityLevel = QualitySettings.GetQualityLevel();
		// Quality levels 0 to 2 store 0, level 3 stores 1, and level 4 and above store 2. This
		// mirrors the mapping in ApplySavedConfig, so reloading the save restores the level,
		// except that levels 0 and 1 come back as 2.
		switch (LQualityLevel)
		{
		default:
			GameFSM.userSaveGame.shadowQuality = 2;
			break;
		case 0:
			GameFSM.userSaveGame.shadowQuality = 0;
			break;
		case 1:
			GameFSM.userSaveGame.shadowQuality = 0;
			break;
		case 2:
			GameFSM.userSaveGame.shadowQuality = 0;
			break;
		case 3:
			GameFSM.userSaveGame.shadowQuality = 1;
			break;
		case 4:
			GameFSM.userSaveGame.shadowQuality = 2;
			break;
		}

		GameFSM.userSaveGame.resolutionMultiplier = ConvertCurrentResolutionMultiplierToSavable();
		GameFSM.userSaveGame.beautify = UseBeautify;
		// UseRTAntialiasing and UseDOF are not stored. On reload they are derived from hqShaders
		// and the two antialiasing flags.
		GameFSM.userSaveGame.hqShaders = !UseUnlitForScenario;

		GameFSM.userSaveGame.hdr = UseHDR;
		// Only the Quality3 to Quality5 caps of 10 or 12 fighters exceed 7, so only those presets
		// save this flag as true. Reloading then gives 10 and 10.
		if (MaxNumberOfFightersInCity > 7)
		{
			GameFSM.userSaveGame.multipleGladiatorsCity = true;
		}
		else
		{
			GameFSM.userSaveGame.multipleGladiatorsCity = false;
		}
	}

	/// <summary>
	/// Enables one keyword of the pair and disables the other, so only one rim variant is active
	/// globally.
	/// </summary>
	void ToggleRim(bool _option)
	{
		if (_option)
		{
			Shader.EnableKeyword("USE_RIM_ON");
			Shader.DisableKeyword("USE_RIM_OFF");
		}
		else
		{
			Shader.EnableKeyword("USE_RIM_OFF");
			Shader.DisableKeyword("USE_RIM_ON");
		}
	}
}
