/*
 * An HQ selection window that lists the buildings unlocked at the next HQ level, or at the current
 * level once the HQ is at its maximum. It clones a template entry for each building and records
 * the clone in unlocksHqBuildings. Close destroys those clones and resets the list, so each Open
 * builds a fresh set.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Reborn.TaskManaging;
using UnityEngine;

public partial class GFFHeadquarterSelectedWindow : GFFBuildingSelectedWindow
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Open(Building _building)
	{
		base.Open(_building);
		int level = _building.GetLevel();
		if (!_building.IsAtMaxLevel())
		{
			level++;
		}
		// canCreateTask comes from the base Open. When it is false, nothing is cloned and the
		// group is hidden below.
		if (canCreateTask)
		{
			// The template is activated before cloning so the clones start active, then hidden
			// again once the loop finishes.
			defaultUnlockBuilding.gameObject.SetActive(true);
			Building[] unlockedBuildings = CityManager.Instance.GetUnlockedBuildings(level);
			Building[] array = unlockedBuildings;
			foreach (Building building in array)
			{
				GFFUnlockHqBuilding unlockHqBuilding = Object.Instantiate(defaultUnlockBuilding);
				unlockHqBuilding.transform.SetParent(defaultUnlockBuilding.transform.parent, worldPositionStays: false);
				int maxAllowed = building.buildTaskProperty.GetMaxAllowed(level);
				int maxAllowed2 = building.buildTaskProperty.GetMaxAllowed(level - 1);
				// isNew marks a building whose allowance at this level is exactly one, which makes
				// it the first copy.
				bool isNew = maxAllowed == 1;
				unlockHqBuilding.GetComponent<BuildingTooltipButton>().building = building;
				// The count passed is the extra copies this level grants. An allowance of 3
				// against 1 at the previous level gives 2.
				unlockHqBuilding.Initialize(building, maxAllowed - maxAllowed2, isNew);
				unlocksHqBuildings.Add(unlockHqBuilding);
			}
			defaultUnlockBuilding.gameObject.SetActive(false);
		}
		if (unlocksHqBuildings.Count == 0)
		{
			unlockGrp.SetActive(false);
			return;
		}
		unlockGrp.SetActive(true);
		// Bounds are recomputed after the clones are added so the scroll area fits them.
		scrollFitter.UpdateBounds();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Close(bool _withAnimation = true)
	{
		base.Close();
		foreach (GFFUnlockHqBuilding unlockHqBuilding in unlocksHqBuildings)
		{
			Object.Destroy(unlockHqBuilding.gameObject);
		}
		unlocksHqBuildings = new List<GFFUnlockHqBuilding>();
	}
}
