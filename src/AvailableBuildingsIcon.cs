/*
 * Shows a badge with the number of buildings the player can still place, optionally limited to one
 * category, and hides the badge when that number is zero. The count is redone when a scene
 * initializes and on UPGRADE task events, unless Override has pinned a number. A direct
 * RefreshBuildings call clears that pin. A badge with no category also reports its count to
 * EventTracker.
 */
using UnityEngine;
using System.Collections.Generic;
using Reborn.TaskManaging;

public partial class AvailableBuildingsIcon : MonoBehaviour
{
	private void Awake()
	{
	    GameFSM.SceneInitialized += HandleSceneInitialized;
	    // These are static events, so OnDestroy removes the handlers and a destroyed icon is never
	    // called.
	    Building.onBuildingTask += HandleOnBuildingTask;
	}

    private void OnDestroy()
    {
        GameFSM.SceneInitialized -= HandleSceneInitialized;
        Building.onBuildingTask -= HandleOnBuildingTask;
    }

    private void HandleSceneInitialized(UserInfo _userInfo)
    {
        if(isOverridden)
        {
            return;
        }
        RefreshBuildings();
    }

    private void HandleOnBuildingTask(Building _building, Task<TaskTypes> _task)
    {
        // Frozen or paused tasks leave the count unchanged.
        if (_task.status == Status.FREEZED || _task.status == Status.PAUSED)
        {
            return;
        }

        if (_task.type != TaskTypes.UPGRADE)
        {
            return;
        }

        if(isOverridden)
        {
            return;
        }

        RefreshBuildings();
    }

    public void RefreshBuildings()
	{
		// Any direct refresh cancels an earlier Override.
		isOverridden = false;

		if ( CityManager.Instance == null )
			return;

		int buildingsAvailable = 0;
		var activeTasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);

		foreach( var building in CityManager.Instance.availableBuildings )
		{
            if (building.category == BuildingCategories.SCULPTOR_STATUE)
            {
                continue;
            }

			// A building type that already has an active UPGRADE task is not counted.
			if ( IsBeingBuilded(activeTasks, building ) )
				continue;

			var amountPerLevel = building.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel());
			bool fitsInCity = amountPerLevel > 0;

			var countAlready = CityManager.Instance.GetCountBuildingInCity(building);
			// This is true when the city already holds the maximum, e.g. 2 built with a max of 2,
			// and such buildings are skipped.
			var underLimitInCity = countAlready >= building.GetMaxBuildings();

			bool sameCategory = true;
			// With category NONE, every category is counted.
			if(this.category != BuildingCategories.NONE)
			{
				sameCategory = this.category == building.category;
			}

			if ( !fitsInCity || underLimitInCity )
				continue;

			if(sameCategory)
			{
				buildingsAvailable++;
			}
		}

		if ( buildingsAvailable == 0 )
		{
			gameObject.SetActive( false );
		}
		else
		{
			quantity.text = buildingsAvailable.ToString();
			gameObject.SetActive( true );
		}

		// Only the uncategorised badge reports, so category badges don't overwrite the overall
		// total.
		if(this.category == BuildingCategories.NONE)
		{
			EventTracker.Instance.SetAvailableBuildings(buildingsAvailable);
		}
	}

	public void Override(int counter)
	{
		isOverridden = true;

		// A counter of zero or less hides the badge instead of showing a number.
		if(counter <= 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			quantity.text = counter.ToString();
			gameObject.SetActive(true);
		}
	}

	bool IsBeingBuilded( List<Task<TaskTypes>> _activeTasks, Building _building )
	{
		foreach( var activeTask in _activeTasks )
		{
			var buildActiveTask = activeTask.GetTarget() as Building;
			// Matching is by original prefab name, so any placed instance of the same building
			// type counts.
			if ( buildActiveTask != null && buildActiveTask.GetOriginalPrefabName() == _building.GetOriginalPrefabName() )
				return true;
		}
		return false;
	}
}
