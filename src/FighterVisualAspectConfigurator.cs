/*
 * Builds and applies a fighter's look: hair, beard or eyebrows, tattoo, detail index and skin
 * color. GenerateRandomSkinConfig fills the shared skinConfig field with chance rolls and hands it
 * to SkinManager for colors. RandomPremiumSkinConfig and RandomFixedSkinConfig pick preset assets;
 * an empty premium list falls back to fixed, and an empty fixed list falls back to generation.
 * ApplySkinConfig instantiates the hair and beard prefabs under this object, combines meshes, then
 * passes the skin material and textures to SkinManager. The skin material found after combining is
 * kept so OnDestroy can destroy it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class FighterVisualAspectConfigurator : MonoBehaviour
{
    public Avatar avatar;
    public string[] hairs = new string[0];
    public string[] beards = new string[0];
    public string eyebrows;
    public string[] tattooTextures = new string[0];
    public float hairChance = 0.5f;
    public float beardChance = 0.5f;
    public float tattooChances = 0.5f;
    public Color[] baseColorsForRandom = new Color[0];
    public Color[] baseColorForRandomHair = new Color[0];
    public SkinHSLScriptableObject[] possibleSkinHSLColors = new SkinHSLScriptableObject[0];
    public SkinConfigScriptableObject[] fixedSkinConfigs = new SkinConfigScriptableObject[0];
    public SkinConfigScriptableObject[] premiumSkinConfigs = new SkinConfigScriptableObject[0];
    public string maskTexture;
    public string customizationDiffuseTextureResourcesPath;
    public SkinManager.SkinConfig skinConfig;
    private Material originalMaterial;

	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public SkinManager.SkinConfig GenerateRandomSkinConfig()
	{
		skinConfig = new SkinManager.SkinConfig();
		if (Random.Range(0f, 1f) < beardChance)
		{
			skinConfig.beardName = GetRandomBeardPath();
		}
		else
		{
			// With no beard rolled, beardName holds the eyebrows name, so ApplySkinConfig loads
			// the eyebrows prefab in the beard slot.
			skinConfig.beardName = eyebrows;
		}
		if (Random.Range(0f, 1f) < hairChance)
		{
			skinConfig.hairName = GetRandomHairPath();
		}
		// The tattoo name is picked whatever the roll below gives, so tattooTextures must hold at
		// least one entry or indexing fails.
		skinConfig.tattooName = tattooTextures[Random.Range(0, tattooTextures.Length)];
		if (Random.Range(0f, 1f) < tattooChances)
		{
			// The integer overload excludes its maximum, so detailIndex is 1 to 4 here and 0
			// otherwise.
			skinConfig.detailIndex = Random.Range(1, 5);
		}
		else
		{
			skinConfig.detailIndex = 0;
		}
		// Writes into the skinConfig field, so it must run after the new config is assigned above.
		ChooseRandomSkinHSLColor();
		// Passed by ref so SkinManager's color changes land in the field that is returned.
		SkinManager.Instance.CreateRandomSkinConfig(ref skinConfig, tattooChances, baseColorsForRandom, baseColorForRandomHair);
		return skinConfig;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SkinManager.SkinConfig RandomFixedSkinConfig()
	{
		if (fixedSkinConfigs.Length == 0)
		{
			return GenerateRandomSkinConfig();
		}
		return fixedSkinConfigs[Random.Range(0, fixedSkinConfigs.Length)].skinConfig;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SkinManager.SkinConfig RandomPremiumSkinConfig()
	{
		if (premiumSkinConfigs.Length == 0)
		{
			return RandomFixedSkinConfig();
		}
		return premiumSkinConfigs[Random.Range(0, premiumSkinConfigs.Length)].skinConfig;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ApplySkinConfig(SkinManager.SkinConfig _config, EquipableItem _helmet)
	{
		skinConfig = new SkinManager.SkinConfig();
		skinConfig = _config;
		if (_config.skinHSLScriptableObject != null)
		{
			// Rewrites the HSL values from the attached asset when one is set.
			skinConfig.SaveHSLConfig(_config.skinHSLScriptableObject);
		}
		Material hairMaterial = null;
		Material beardMaterial = null;
		Material eyebrowsMaterial = null;
		beardMaterial = LoadInstanitateAndParent(skinConfig.beardName);
		hairMaterial = LoadInstanitateAndParent(skinConfig.hairName);
		// Eyebrows are loaded only when the beard name is empty or its prefab is not found.
		if (beardMaterial == null)
		{
			eyebrowsMaterial = LoadInstanitateAndParent(eyebrows);
		}
		// Combining runs before GetOriginalMaterial so the search sees the renderers as they are
		// after combining.
		GetComponent<SkinnedMeshCombiner>().Combine(true);
		originalMaterial = GetOriginalMaterial();
		Texture maskTexture = LoadMaskTexture();
		Texture tattooTexture = LoadTattooTexture(_config.tattooName);
		SkinManager.Instance.ConfigureSkin(originalMaterial, hairMaterial, beardMaterial, eyebrowsMaterial, _helmet, maskTexture, tattooTexture, ref skinConfig, null);
	}

	/// <summary>
	/// Reuses materials already on the first child SkinnedMeshRenderer, matched by name substrings,
	/// instead of loading prefabs. A later match for the same substring replaces an earlier one,
	/// and a name containing "Hair" is never taken as beard or eyebrows.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ApplyHelmetSkinConfig(SkinManager.SkinConfig _config, EquipableItem _helmet)
	{
		Material hairMaterial = null;
		Material beardMaterial = null;
		Material eyebrowsMaterial = null;
		SkinnedMeshRenderer componentInChildren = GetComponentInChildren<SkinnedMeshRenderer>();
		Material[] materials = componentInChildren.materials;
		for (int j = 0; j < materials.Length; j++)
		{
			Material material = materials[j];
			if (material.name.Contains("Hair"))
			{
				hairMaterial = material;
			}
			else if (material.name.Contains("Beard"))
			{
				beardMaterial = material;
			}
			else if (material.name.Contains("Eyebrows"))
			{
				eyebrowsMaterial = material;
			}
		}
		SkinManager.Instance.ConfigureHelmetAndHair(hairMaterial, beardMaterial, eyebrowsMaterial, _helmet, _config);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Material LoadInstanitateAndParent(string _objectToLoad)
	{
		Material result = null;
		GameObject original;
		GameObject obj;
		if (string.IsNullOrEmpty(_objectToLoad))
		{
			return null;
		}
		// Prefabs live under the Resources folder "Fighters/Visual/". An empty name or a missing
		// prefab yields null.
		string path = $"{"Fighters/Visual/"}{_objectToLoad}";
		original = Resources.Load<GameObject>(path);
		if (original == null)
		{
			return null;
		}
		obj = Object.Instantiate(original);
		obj.name = original.name;
		obj.transform.parent = base.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		// The prefab must contain a SkinnedMeshRenderer in its hierarchy.
		result = obj.GetComponentInChildren<SkinnedMeshRenderer>().material;
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Texture LoadMaskTexture()
	{
		// Returns null when no texture exists at that path.
		Texture texture = Resources.Load<Texture>($"{"Fighters Texures/"}{maskTexture}");
		return texture;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Texture LoadTattooTexture(string _name)
	{
		if (string.IsNullOrEmpty(_name))
		{
			return null;
		}
		string path = $"{"Fighters Texures/"}{_name}";
		Texture texture = Resources.Load<Texture>(path);
		if (texture == null)
		{
			return null;
		}
		return texture;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Texture LoadDiffuseTexture()
	{
		string path = $"{"Fighters Texures/"}{customizationDiffuseTextureResourcesPath}";
		Texture texture = Resources.Load<Texture>(path);
		return texture;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string GetRandomBeardPath()
	{
		string result = string.Empty;
		// beards must be non-empty; with zero entries the range returns 0 and indexing fails.
		result = beards[Random.Range(0, beards.Length)];
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string GetRandomHairPath()
	{
		string result = string.Empty;
		result = hairs[Random.Range(0, hairs.Length)];
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Material GetOriginalMaterial()
	{
		Material result = null;
		SkinnedMeshRenderer[] componentsInChildren = GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = componentsInChildren[i];
			// Takes the first renderer whose name contains "Skin"; returns null when none matches.
			if (skinnedMeshRenderer.name.Contains("Skin"))
			{
				result = skinnedMeshRenderer.material;
				break;
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ChooseRandomSkinHSLColor()
	{
		skinConfig.SaveHSLConfig(possibleSkinHSLColors[Random.Range(0, possibleSkinHSLColors.Length)]);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDestroy()
	{
		if (originalMaterial != null)
		{
			// Destroys the main texture and then the material after a 0.1 second delay.
			Destroy(originalMaterial.GetTexture("_MainTex"), 0.1f);
			Destroy(originalMaterial, 0.1f);
		}
	}
}
