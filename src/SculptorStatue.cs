/*
 * Implements a sculptor statue building. It is placed by paying its orb cost and carries a bonus
 * record kept in game data. That bonus is granted either globally or to compatible neighboring
 * buildings. RefreshBonus reads the record, switches the model's animation and particle effects,
 * and tracks which neighbors hold the bonus in adjacentBuildings. Claiming removes the bonus from
 * neighbors or from the global list, pays one orb of the next size up, deletes the record and the
 * building, and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DG.Tweening;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Facebook.Unity;
using SimpleJSON;

public partial class SculptorStatue : Building
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Sprite GetStatueIcon()
	{
		// The icon is loaded from Resources under STATUES_ICONS_PATH, so a sprite must exist with
		// exactly this color and size name, or Resources.Load returns null.
		return Resources.Load<Sprite>($"{STATUES_ICONS_PATH}/{orbColor}_{orbSize}_Statue_Icon");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpgradeBuilding()
	{
		// The level-0 model is built first so the animator, animation and particle references
		// exist before RefreshBonus toggles them.
		InstantiateModel(0);
		BuildingData = new BuildingData(transform.position, 0, GetOriginalPrefabName());
		// The bonus list is copied from the statue held by the sculptor deploy window, so that
		// window must hold a statue with BuildingData when this runs.
		BuildingData.statuesBonuses = CityHud.Instance.sculptorDeployWindow.SculptorStatue.BuildingData.statuesBonuses;
		BuildingData.upgrading = true;
		// The task is accepted and the bonus refreshed before the analytics event reads the task
		// time and before the save.
		statueTaskProperty.DoAction(TaskTypes.ACCEPT_STATUE, this);
		RefreshBonus();
		EventTracker.Instance.BuildingActionDDNA(BuildingData, "SculptorStatueBuilt", EventTracker.ProcessStatus.START, statueTaskProperty.timeInSeconds, 0);
		CityManager.Instance.Save();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ConfigureBuildingDataHideInstance()
	{
		// The statue task's single orb cost is subtracted before BuildingData is created. Unlike
		// UpgradeBuilding, no model is built and no task is accepted.
		OrbCollection[] orbCost = new OrbCollection[1] { statueTaskProperty.orbCost };
		OrbManager.Instance.Substract(orbCost);
		CreateBuildingData();
		EventTracker.Instance.RemoveResources(orbCost, EventTracker.ResourcesEventsTypes.Build, GetOriginalPrefabName());
		CityManager.Instance.Save();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void CreateBuildingData()
	{
		BuildingData = new BuildingData(transform.position, 0, GetOriginalPrefabName());
		BuildingData.upgrading = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public BonusData GetStatueBonusData()
	{
		// The bonus record is looked up by this building's id and is null when game data holds
		// none.
		return GameFSM.gameData.GetStatueBonusData(GetId());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetStatueRandomProperty()
	{
		BonusData statueBonusData = GetStatueBonusData();
		if (statueBonusData != null)
		{
			return statueBonusData.randomProperty;
		}
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetBonusValue()
	{
		return GetBonusValue(GetStatueBonusData());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float GetBonusValue(BonusData bonusData)
	{
		if (bonusData == null)
		{
			return 0f;
		}
		// randomIndex runs from 0 to POSSIBLE_VALUES_COUNT - 1 (5) and is divided by that top index,
		// so index 0 gives minEffect and index 5 reaches maxEffect.
		float fraction = (float)bonusData.randomIndex / (POSSIBLE_VALUES_COUNT - 1);
		// Example: with minEffect 10 and maxEffect 20, randomIndex 2 gives 0.4 and a value of 14.
		// Mathf.Lerp clamps the fraction to 0..1, so larger indices stay at maxEffect.
		return Mathf.Lerp(minEffect, maxEffect, fraction);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RefreshBonus()
	{
		// A level-0 statue grants no bonus and shows no effects.
		if (GetLevel() == 0)
		{
			ToggleStatueGraphicsFX(false);
			return;
		}
		BonusData statueBonusData = GetStatueBonusData();
		if (statueBonusData == null)
		{
			// Without a bonus record, the player's own statue is deleted, while in spectator mode
			// it is only shown with effects on.
			if (!GameFSM.Instance.isSpectator)
			{
				CityManager.Instance.DeleteBuilding(this, false);
			}
			else
			{
				ToggleStatueGraphicsFX(true);
			}
			return;
		}
		statueBonusData.RefreshValue(this);
		// A global bonus does not depend on neighbors, so the grid scan is skipped.
		if (bonusIsGlobal)
		{
			ToggleStatueGraphicsFX(true);
			return;
		}
		// Unity reports a destroyed object as equal to null, so the scan stops if the statue was
		// destroyed during RefreshValue.
		if (this == null)
		{
			return;
		}
		// Neighbors come from the area given by GetIntersectionSize, which is the footprint plus a
		// ring around it.
		List<Transform> intersectionObjects = CityManager.Instance.GridManager.GetIntersectionObjects(transform, GetIntersectionSize());
		List<Building> bonusedBuildings = new List<Building>();
		foreach (Transform item in intersectionObjects)
		{
			Building building = item.GetComponent<Building>();
			if (building == null)
			{
				continue;
			}
			foreach (Building compatibleBuilding in compatibleBuildings)
			{
				// Compatibility is matched by original prefab name, and bonusedBuildings collects
				// this refresh's matches without duplicates.
				if (building.GetOriginalPrefabName() == compatibleBuilding.GetOriginalPrefabName())
				{
					building.RegisterBonus(this);
					if (!bonusedBuildings.Contains(building))
					{
						bonusedBuildings.Add(building);
					}
					if (!adjacentBuildings.Contains(building))
					{
						adjacentBuildings.Add(building);
					}
				}
			}
		}
		// Buildings bonused on an earlier refresh but no longer in range lose the bonus. i is
		// stepped back after RemoveAt so the element shifted into this index is not skipped.
		for (int i = 0; i < adjacentBuildings.Count; i++)
		{
			Building adjacentBuilding = adjacentBuildings[i];
			if (!bonusedBuildings.Contains(adjacentBuilding))
			{
				adjacentBuilding.Highlight(Color.black);
				adjacentBuilding.ClearBonus(this);
				adjacentBuildings.RemoveAt(i);
				i--;
			}
		}
		// Effects play only while at least one neighbor holds the bonus.
		if (bonusedBuildings.Count != 0)
		{
			ToggleStatueGraphicsFX(true);
		}
		else
		{
			ToggleStatueGraphicsFX(false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ToggleStatueGraphicsFX(bool _option)
	{
		// Each effect component is optional, and missing ones are skipped.
		if (modelAnimator != null)
		{
			modelAnimator.enabled = _option;
		}
		if (modelAnimation != null)
		{
			modelAnimation.enabled = _option;
		}
		if (modelParticles != null)
		{
			modelParticles.gameObject.SetActive(_option);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Vector2 GetIntersectionSize()
	{
		// Example: a 2x2 statue yields a 4x4 area.
		return new Vector2(xSize + 2, ySize + 2);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public List<Building> GetAdjacentBuildings()
	{
		// Returns the list itself, so callers share the edits RefreshBonus makes to it.
		return adjacentBuildings;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void InstantiateModel(int _level)
	{
		base.InstantiateModel(_level);
		// Passing true includes inactive children. The effects start off until RefreshBonus turns
		// them on.
		modelAnimator = GetComponentInChildren<Animator>(true);
		modelAnimation = GetComponentInChildren<Animation>(true);
		modelParticles = GetComponentInChildren<ParticleSystem>(true);
		ToggleStatueGraphicsFX(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public OrbCollection GetClaimOrbs()
	{
		// One orb of the next size is paid back, and a BIG statue pays a BIG orb.
		OrbManager.OrbSize orbSize = ((this.orbSize != OrbManager.OrbSize.BIG) ? (this.orbSize + 1) : this.orbSize);
		return new OrbCollection(orbColor, orbSize, 1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClaimStatue()
	{
		// The record is fetched here, before RemoveSculptorStatueBonus drops it below.
		BonusData statueBonusData = GetStatueBonusData();
		if (!bonusIsGlobal)
		{
			foreach (Building adjacentBuilding in adjacentBuildings)
			{
				adjacentBuilding.ClearBonus(this);
			}
		}
		else
		{
			// For fighter stats, every city fighter recomputes its stats so the removed global
			// bonus no longer applies.
			GameFSM.gameData.RemoveGlobalStatueBonus(statueBonusData);
			if (bonusType == BonusTypes.FIGHTER_STATS)
			{
				foreach (CityFighter fighterEntity in CityManager.Instance.fighterEntities)
				{
					fighterEntity.RefreshStats();
				}
			}
		}
		AddExtraOrbClaim();
		GameFSM.gameData.RemoveSculptorStatueBonus(statueBonusData);
		CityManager.Instance.DeleteBuilding(this, false);
		SaveGameManager.Instance.SaveGame();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClaimStatueWorkshop()
	{
		// Only pays the claim orb and saves; neighbors, the global bonus, the record and the
		// building are left as they are.
		AddExtraOrbClaim();
		SaveGameManager.Instance.SaveGame();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddExtraOrbClaim()
	{
		OrbCollection claimOrbs = GetClaimOrbs();
		OrbManager.Instance.Add(claimOrbs);
		EventTracker.Instance.AddOrbs(claimOrbs, EventTracker.ResourcesEventsTypes.Sell, GetOriginalPrefabName());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Color GetStatueRGBColor()
	{
		return OrbManager.Instance.GetColor(orbColor);
	}

	static SculptorStatue()
	{
		// There are six possible bonus values, indices 0 to 5, used by GetBonusValue.
		POSSIBLE_VALUES_COUNT = 6;
		STATUES_ICONS_PATH = "Statues Icons";
	}
}
