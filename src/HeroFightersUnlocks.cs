/*
 * Serves as a Unity asset that lists hero fighter assets and per-level package data. Heroes are
 * grouped by the resource type of the first entry in their unlock cost, so every grouping lookup
 * reads costToUnlockByResources[0] and needs that array to be non-empty. The unlock checks build a
 * group list and then ask each member whether a matching fighter is already in the saved roster.
 * Level lookups index levelUpData directly by a zero-based level.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class HeroFightersUnlocks : ScriptableObject
{
	public List<HeroFigtherSO> heroes;

	public List<HeroFightersUnlocks.LevelUpData> levelUpData;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public HeroFigtherSO GetHeroByName(string _name)
	{
		// The loop does not stop at a match, so with duplicate names the last one wins, and no
		// match returns null.
		HeroFigtherSO result = null;
		for (int i = 0; i < this.heroes.Count; i++)
		{
			if (this.heroes[i].GetName() == _name)
			{
				result = this.heroes[i];
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetCurrentLevelTotalPackages(int _level)
	{
		// A level outside the list makes the List indexer throw.
		return this.levelUpData[_level].numberOfPackages;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GFFResourcesCollection[] GetCurrentPackageCost(int _level)
	{
		return this.levelUpData[_level].costPerPackage;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<HeroFigtherSO> GetAllHeros()
	{
		List<HeroFigtherSO> list = new List<HeroFigtherSO>();
		for (int i = 0; i < this.heroes.Count; i++)
		{
			if (this.heroes[i].costToUnlockByResources[0].type == ResourceTypes.LEONIDAS_HERO_TOKEN)
			{
				list.Add(this.heroes[i]);
			}
		}
		return list;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<HeroFigtherSO> GetAllCriatures()
	{
		List<HeroFigtherSO> list = new List<HeroFigtherSO>();
		for (int i = 0; i < this.heroes.Count; i++)
		{
			if (this.heroes[i].costToUnlockByResources[0].type == ResourceTypes.MINOTAURO_HERO_TOKEN)
			{
				list.Add(this.heroes[i]);
			}
		}
		return list;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasAllHeroesUnlocks()
	{
		// An empty group returns true.
		List<HeroFigtherSO> list = this.GetAllHeros();
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].isUnlocked())
			{
				return false;
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasAllCriaturesUnlocks()
	{
		List<HeroFigtherSO> list = this.GetAllCriatures();
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].isUnlocked())
			{
				return false;
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasXenaUnlock()
	{
		for (int i = 0; i < this.heroes.Count; i++)
		{
			// Only the first hero with this token type decides the answer; with no such hero the
			// method returns false.
			if (this.heroes[i].costToUnlockByResources[0].type == ResourceTypes.XENA_TOKEN)
			{
				return this.heroes[i].isUnlocked();
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ResourceTypes[] GetAllHerosResources()
	{
		List<ResourceTypes> list = new List<ResourceTypes>();
		for (int i = 0; i < this.heroes.Count; i++)
		{
			// Unavailable heroes are skipped, and each token type is kept once in first-seen
			// order: for types A, B, A the result is [A, B].
			if (!this.heroes[i].notAvailable)
			{
				if (!list.Contains(this.heroes[i].costToUnlockByResources[0].type))
				{
					list.Add(this.heroes[i].costToUnlockByResources[0].type);
				}
			}
		}
		ResourceTypes[] resources = new ResourceTypes[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			resources[i] = list[i];
		}
		return resources;
	}

	[Serializable]
	public class LevelUpData
	{
		public GFFResourcesCollection[] costPerPackage;

		public int numberOfPackages;

		public float time;
	}
}
