/*
 * Handles finished building tasks, mainly upgrades. An upgrade task grants XP for the building's
 * current level and updates resource maximum capacities when the building has a warehouse. It then
 * tracks the level-up, raises the building's level and saves the game. A headquarters upgrade also
 * reports buildings and fighter types that become unlocked. The helpers check upgrade eligibility
 * against the headquarters level, scale task time by residence and build-time bonuses, and read
 * per-headquarters-level build limits from `maxAllowedForHQLevel`.
 */
using UnityEngine;
using System;

public partial class BuildingTaskProperty : GFFTaskProperty
{
	#region Variables
	[Serializable]
	public partial class BuildingTaskPropertyLevels
	{
		public int GetLevelExp()
		{
			return xpGain;
		}
	}
	#endregion

	#region GFFTaskProperty implementation

	public override void DoTaskAction (Reborn.TaskManaging.Task<TaskTypes> _task)
	{
		base.DoTaskAction (_task);
		if (_task == null)
		    return;

		// Only upgrade tasks are handled here. Other task types only get the base action.
		if (_task.type == TaskTypes.UPGRADE) {
			Building building = _task.GetTarget () as Building;
			if (building == null)
				return;

			// This level is read before `IncreaseBuildingLevel` runs further down. The XP and
			// warehouse data therefore come from the entry for the level being left.
			int buildingLevel = building.GetLevel ();
			int xp = 0;
			if (buildingLevel >= 0 && buildingLevel < building.buildTaskProperty.levels.Length) {
				xp = building.buildTaskProperty.levels [buildingLevel].GetLevelExp ();
			} else
				return;

			if (_task.GetTarget () == null)
				return;
			CityManager.Instance.AddXp (xp, _task.GetTarget ().transform);

			Warehouse warehouse = building.GetWarehouse ();
			if (warehouse != null) {
				// This indexes `storageLevels` with the same level as the XP lookup, without its
				// own range check.
				Warehouse.WarehouseLevels levels = warehouse.storageLevels [buildingLevel];
				GFFResourcesCollection[] newResources;
				GFFResourcesCollection[] prevResources = null;
				newResources = levels.resources;
				if (buildingLevel >= 1) {
					prevResources = warehouse.storageLevels [buildingLevel - 1].resources;
				}

				// Quantities in both level entries are floored in place, which changes the
				// warehouse's level data. The loop also indexes `prevResources` by positions in
				// `newResources`, so both arrays must have matching lengths.
				for (int i = 0; i < newResources.Length; ++i) {
					newResources [i].quantity = Mathf.FloorToInt (newResources [i].quantity);
					if (prevResources != null)
						prevResources [i].quantity = Mathf.FloorToInt (prevResources [i].quantity);
				}

				// At level 0, `prevResources` is still null when passed here.
				GFFResourcesManager.Instance.ModifyMaxCapacities (levels.resources, prevResources);
			}

			GFFResourcesCollection[] lastPayement = null;
			// The last payment is attached to the tracking event only for quick-completed tasks.
			// Otherwise null is sent.
			if (_task.status == Reborn.TaskManaging.Status.QUICK_COMPLETED)
				lastPayement = GFFResourcesManager.Instance.GetLastPayment ();
			EventTracker.Instance.BuildingActionDDNA (building.BuildingData, "buildingLevelUp", EventTracker.ProcessStatus.COMPLETE,
				_task.GetLength (), 0, lastPayement);

			building.IncreaseBuildingLevel ();

			// This check runs after the level increase. A building counts as newly unlocked when
			// its allowed count is above zero at the current headquarters level and zero at the
			// level below.
			if (building.isHeadQuarter) {
				foreach (Building tempBuilding in CityManager.Instance.availableBuildings) {
					if (tempBuilding.category == BuildingCategories.SCULPTOR_STATUE)
						continue;
					if (tempBuilding.isHeadQuarter)
						continue;

					if (tempBuilding.buildTaskProperty.GetMaxAllowed (CityManager.GetHqLevel ()) > 0 &&
						tempBuilding.buildTaskProperty.GetMaxAllowed (CityManager.GetHqLevel () - 1) == 0) {
						EventTracker.Instance.FeatureUnlocked (tempBuilding.name, "Building Unlock");
					}
				}

				foreach (FighterTypes fighterType in (FighterTypes[])Enum.GetValues(typeof(FighterTypes))) {
                    if (fighterType == FighterTypes.ALL)
                        continue;

                    int fighterLevel = FighterManager.Instance.GetFighterHqUnlockLevel(fighterType);
                    int hqLevel = CityManager.GetHqLevel();

                    // A fighter type is reported only when its unlock level exactly equals the
                    // current headquarters level.
                    if (fighterLevel == hqLevel)
                    {
                        EventTracker.Instance.FeatureUnlocked(fighterType.ToString(), "Gladiator Type Unlock");
                    }
                }
			}

			SaveGameManager.Instance.SaveGame ();
		}
	}

	public override bool CanCreateTask (AbstractEntity _target, int _level, out string _errorMsg)
	{
		if (_level >= levels.Length) {
			_errorMsg = RebornLocalization.Get ("MAX_LEVEL_REACHED");
			return false;
		} else if (!HasHqLevel (_level, CityManager.GetHqLevel ())) {
			_errorMsg = RebornLocalization.GetAndReplace ("HQ_LEVEL_REQUIRED", "[VALUE]", GetNeededHqLevel (_level).ToString ());
		} else {
			_errorMsg = string.Empty;
			return true;
		}

		return false;
	}

	public float GetTaskTime(int _level, Building _building)
	{
        float time = GetTaskTime(_level);

        // Both bonuses are treated as fractions subtracted from 1. For example, a base time of
        // 100, a residence bonus of 0.1 and a build-time bonus of 0.2 give 100 × 0.9 × 0.8 = 72.
        float residenceMod = 1 - CityManager.Instance.GetResidenceBonification();

        float modifier = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME, true);
        modifier = 1 - modifier;

		return time * (residenceMod * modifier);
	}

	#endregion

	#region Methods and Functions
	public bool HasHqLevel (int _level, int _hqLvl)
	{
		return GetNeededHqLevel (_level) <= _hqLvl;
	}

	public int GetNeededHqLevel (int _level)
	{
		return levels [_level].hqLevel;
	}

	public int GetMaxAllowed (int _hqLevel)
	{
		// Only the upper end is clamped. Headquarters levels beyond the table reuse the last
		// entry, so with {0,1,2} level 5 returns 2.
		if (_hqLevel >= maxAllowedForHQLevel.Length)
			_hqLevel = maxAllowedForHQLevel.Length - 1;
		return maxAllowedForHQLevel [_hqLevel];
	}


    public int GetMaxDifferenceByHqUpgrade(int _hqLvl)
    {
        // This is the change in allowed count between `_hqLvl - 1` and `_hqLvl`, each taken
        // through `GetMaxAllowed`.
        return GetMaxAllowed(_hqLvl) - GetMaxAllowed(_hqLvl - 1);
    }

    public bool WillUnlockByHqUpgrade(int _hqLvl)
    {
        // True when the HQ upgrade adds allowed count.
        return GetMaxDifferenceByHqUpgrade(_hqLvl) > 0;
    }

    public virtual float GetTaskTime(int _level)
    {
        return levels[_level].time;
    }
	#endregion
}
