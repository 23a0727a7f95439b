/*
 * Describes one unlockable hero: its unlock cost, art paths, preview stats and the path to a
 * fighter preset loaded on demand from Resources. Unlocking builds a new HERO fighter record from
 * the preset and the current new-fighter rank. It adds that record to the city, or straight into
 * the saved roster, then shows and tracks it. A hero counts as unlocked once the saved roster
 * holds a HERO fighter whose name equals this asset's name, and the same name match finds its live
 * city entity.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class HeroFigtherSO : ScriptableObject
{
	public FighterTypes figtherType;

	public GFFResourcesCollection[] costToUnlockByResources;

	public string fullBodyPath;

	public string backgroundPath;

	public string desc_key;

	public bool comingSoon;

	public bool notAvailable;

	[SerializeField]
	private string m_name;

	[SerializeField]
	private string m_heroPresetPath;

	/// <summary>
	/// Cached preset. It is null until LoadPreset or GetPreset runs, and UnloadPreset sets it back
	/// to null.
	/// </summary>
	private FighterPresetSO heroPreset;

	[Range(0f, 1f)]
	public float previewLifeStat;

	[Range(0f, 1f)]
	public float previewAgility;

	[Range(0f, 1f)]
	public float previewOffensive;

	[Range(0f, 1f)]
	public float previewDefensive;

	public Sprite bestStatSprite;

	public string bestStatKey;

	public Sprite worstStatSprite;

	public string worstStatKey;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FighterData GetFighterData()
	{
		int rank = FighterManager.Instance.GetFighterRankForNewFighters(false);
		FighterData.LevelData levelData = FighterManager.Instance.GetLevelData(rank, 0);
		// The preset must be loaded before generation because heroPreset is passed in. It is
		// released right after, so a later GetPreset call loads it again.
		this.LoadPreset();
		FighterData fighterData = FighterManager.Instance.GenerateAIFighterData(FighterTypes.HERO, 0, levelData.metaLvl, true, 0f, this.heroPreset, false, rank, null);
		this.UnloadPreset();
		// Replaces whatever experience generation produced with the floored total the hero
		// experience module gives for the generated meta level.
		fighterData.totalExperience = Mathf.FloorToInt(FighterManager.ExpModuleHero.GetLevelTotalExp(fighterData.lvlData.metaLvl));
		fighterData.AddHeroUnlocks();
		return fighterData;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Sprite GetFullBodySprite()
	{
		return Resources.Load<Sprite>(this.fullBodyPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Sprite GetBackgroundSprite()
	{
		return Resources.Load<Sprite>(this.backgroundPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Unlock()
	{
		GFFWindow.CloseAll(null);
		FighterData fighterData = this.GetFighterData();
		if (CityManager.Instance != null)
		{
			CityManager.Instance.AddGladiator(fighterData, true);
		}
		else
		{
			// Without a city manager the record goes only into the saved roster, which is the list
			// isUnlocked scans.
			GameFSM.gameData.fighters.Add(fighterData);
		}
		// The presentation window opens only when the HUD's root object is active.
		if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf)
		{
			// The window and tracker get the same record that was added to the roster.
			CityHud.Instance.OpenGladiatorPresentationWindow(fighterData, false, null, false, true, false);
		}
		EventTracker.Instance.GladiatorStatueOpen(null, fighterData);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool isUnlocked()
	{
		List<FighterData> fighters = GameFSM.gameData.fighters;
		for (int i = 0; i < fighters.Count; i++)
		{
			if (fighters[i].type == FighterTypes.HERO && fighters[i].name == this.GetName())
			{
				return true;
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public CityFighter GetCityFighter()
	{
		CityFighter result = null;
		List<CityFighter> fighterEntities = CityManager.Instance.fighterEntities;
		for (int i = 0; i < fighterEntities.Count; i++)
		{
			// Needs CityManager.Instance to be set. With duplicates the last match is returned,
			// and null when none match.
			if (fighterEntities[i].Data.name == this.GetName() && fighterEntities[i].Data.type == FighterTypes.HERO)
			{
				result = fighterEntities[i];
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetName()
	{
		return this.m_name;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void LoadPreset()
	{
		this.heroPreset = Resources.Load<FighterPresetSO>(this.m_heroPresetPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UnloadPreset()
	{
		Resources.UnloadAsset(this.heroPreset);
		this.heroPreset = null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FighterPresetSO GetPreset()
	{
		if (this.heroPreset == null)
		{
			this.LoadPreset();
		}
		return this.heroPreset;
	}
}
