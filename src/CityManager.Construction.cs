/*
 * Finds, places and pays for buildings in the city. A new building starts as a temporary clone
 * from PlaceTempBuilding, kept in tempBuilding and handed to the FSM's movingState.
 * PlaceNewBuildingIfMoney then sends it through TryToUpgradeBuilding, or sends statues to
 * TryToBuildSculptorStatue. The purchase callback, PlaceNewBuildingWithHardCoins, either commits
 * tempBuilding through AddBuilding or unloads it. AddBuilding records a building in
 * buildingsInsideCity, in cityEntities and, for new buildings, in cityData before saving.
 * FindBuilding locates buildings by scanning cityEntities for a component type.
 */
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class CityManager : MonoBehaviour
{
/// <summary>
/// Returns the first entity from cityEntities.Values that carries the component matching _building,
/// or null when none does. For the training kinds, that component is a TrainingBuilding whose type
/// matches. Any value without its own case falls to the default branch, which looks for the
/// headquarters. Each inner break leaves only the foreach, and the break after it leaves the
/// switch.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Building FindBuilding(UniqueBuildingTypes _building)
    {
        Building foundBuilding = null;

        switch (_building)
        {
            case UniqueBuildingTypes.ARMORY:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Armory>())
                    {
                        // The as cast gives null if the matching entity is not a Building, and the
                        // loop still stops at that entity.
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.SWORD_SHIELD_TRAINING:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    TrainingBuilding tb = entity.GetComponent<TrainingBuilding>();
                    // An entity is skipped when it has no TrainingBuilding or trains another
                    // fighter type. The SPEAR case below makes the same test in two steps.
                    if (tb == null || tb.type != FighterTypes.SWORD_SHIELD)
                        continue;

                    foundBuilding = entity as Building;
                    break;
                }

                break;
            case UniqueBuildingTypes.DUAL_WEAPON_TRAINING:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    TrainingBuilding tb = entity.GetComponent<TrainingBuilding>();
                    if (tb == null || tb.type != FighterTypes.DUAL_WEAPON)
                        continue;

                    foundBuilding = entity as Building;
                    break;
                }

                break;
            case UniqueBuildingTypes.TWO_HANDED_TRAINING:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    TrainingBuilding tb = entity.GetComponent<TrainingBuilding>();
                    if (tb == null || tb.type != FighterTypes.TWO_HANDED)
                        continue;

                    foundBuilding = entity as Building;
                    break;
                }

                break;
            case UniqueBuildingTypes.SPEAR_TRAINING:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    TrainingBuilding tb = entity.GetComponent<TrainingBuilding>();
                    if (tb == null)
                        continue;

                    if (tb.type == FighterTypes.SPEAR)
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.GLADIATOR_RESIDENCE:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<GladiatorResidence>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.FORGE:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Forge>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.INFIRMARY:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Infirmary>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.MERCHANT:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Merchant>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.STOREHOUSE:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Storehouse>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.SCULPTOR:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<Sculptor>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.CLAN:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<ClanBuilding>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            case UniqueBuildingTypes.HEROES_RESIDENCE:
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    if (entity.GetComponent<HeroResidence>())
                    {
                        foundBuilding = entity as Building;
                        break;
                    }
                }

                break;
            default:
            {
                // This branch covers every value without its own case and returns the first
                // Building flagged isHeadQuarter. It does not consult the hqEntityId that
                // AddBuilding stores.
                foreach (AbstractEntity entity in cityEntities.Values)
                {
                    Building b = entity as Building;
                    if (b != null && b.isHeadQuarter)
                    {
                        foundBuilding = b;
                        break;
                    }
                }

                break;
            }
        }
        
        return foundBuilding;
    }
/// <summary>
/// Clones _newBuilding at the floor point centred under the city camera and prepares it as a new
/// building. It then shows the grid projector and switches the FSM to movingState. The clone is not
/// added to the city lists, and the method returns true on every call.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool PlaceTempBuilding(Building _newBuilding)
    {
        // _avoidGridRegister true makes InstantiateBuilding use SnapToGrid instead of
        // PlaceObjectInGrid for the unconfirmed clone.
        Building building = InstantiateBuilding(_newBuilding, cityCameraBehaviour.GetFloorCenteredPosition(), _avoidGridRegister: true);
        building.CreateNewBuilding();
        gridProjector.gameObject.SetActive(true);
        tempBuilding = building;
        // movingState receives the building under the "building" key. tempBuilding is assigned
        // before this call because the payment callback later reads it.
        Fsm.ChangeState(movingState, new System.Collections.Hashtable { { "building", building } });
        return true;
    }
/// <summary>
/// Starts paying for a building that is about to be placed. Statues take their own path, and every
/// other category is checked for resources and a free construction slot.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void PlaceNewBuildingIfMoney(Building _newBuilding)
    {
        if (_newBuilding.category == BuildingCategories.SCULPTOR_STATUE)
        {
            TryToBuildSculptorStatue(_newBuilding as SculptorStatue);
            return;
        }
        
        // Level 0 costs are the price of a new building. PlaceNewBuildingWithHardCoins logs the
        // same figures with its START event.
        GFFResourcesCollection[] levelCosts = _newBuilding.GetLevelCosts(0);
        List<Task<TaskTypes>> activeTasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);
        // The callback acts on tempBuilding, not on _newBuilding, so PlaceTempBuilding must have
        // set tempBuilding before the result arrives.
        TryToUpgradeBuilding(_newBuilding, levelCosts, activeTasks, PlaceNewBuildingWithHardCoins);
    }

/// <summary>
/// Calls _callback(true, 0) right away and returns true only when every resource difference is
/// positive and a construction slot is free. Otherwise it opens a purchase window, logs an OPEN
/// analytics event and returns false. In that case the window reports whether the player paid
/// through _callback(paid, 0).
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool TryToUpgradeBuilding(Building _building, GFFResourcesCollection[] _costs, List<Task<TaskTypes>> _activeTasks, System.Action<bool, int> _callback)
    {
        // ownedResources holds the differences GetResourcesDiff reports for _costs. money is true
        // only if AllPositives accepts all of them, and the same array is passed to the purchase
        // window.
        ResourcesCollection<ResourceTypes>[] ownedResources = GFFResourcesManager.Instance.GetResourcesDiff(_costs);
        bool money = ResourcesCollection<ResourceTypes>.AllPositives(ownedResources);

        List<Task<TaskTypes>> updatedActiveTasks = new List<Task<TaskTypes>>();
        updatedActiveTasks.Capacity = _activeTasks.Count;
        // Tasks whose target is null are not counted against the limit. Example: with a limit of 2
        // and three active tasks, one of them targetless, two tasks remain, 2 < 2 is false and no
        // slot is free.
        for (int i = 0; i < _activeTasks.Count; i++)
        {
            if (_activeTasks[i].GetTarget() != null)
            {
                updatedActiveTasks.Add(_activeTasks[i]);
            }
        }

        bool notUpgrading = updatedActiveTasks.Count < GetMaxNumberOfConstructionAtTheSameTime();
        
        int hardCost = 0;
        // The time uses the building's current level and is logged with the OPEN event on both
        // paths.
        float time = _building.GetTimeCostInSeconds(_building.GetLevel());

        if (money && notUpgrading)
        {
            BuildingData data = _building.BuildingData;
            // On the direct path the OPEN event is logged only when the building has no
            // BuildingData yet. The record built for it uses this manager's position, 0 and the
            // original prefab name.
            if (data == null)
            {
                data = new BuildingData(transform.position, 0, _building.GetOriginalPrefabName());
                EventTracker.Instance.BuildingActionDDNA(data, "buildingLevelUp", EventTracker.ProcessStatus.OPEN, time, hardCost, _costs);
            }

            _callback(true, 0);
            return true;
        }
        
        string resourceName = RebornLocalization.Get(_building.nameKey);
        string body = string.Empty;
        
        // If only resources are short, the message is BUY_RESOURCES_MESSAGE. If the slots are
        // full, it is FINISH_PREVIOUS_UPGRADE, or its _AND_BUY_RESOURCES variant when resources
        // are also short, with resourceName in [VALUE] and the busy building's name in [VALUE1].
        if (!money && notUpgrading)
        {
            body = RebornLocalization.GetAndReplace("BUY_RESOURCES_MESSAGE", "[VALUE]", resourceName);
        }
        else if (!notUpgrading)
        {
            string buildingName = string.Empty;
            // The first counted task names the building holding a slot. If that target is not a
            // Building, [VALUE1] is replaced with an empty string.
            Building b = updatedActiveTasks[0].GetTarget() as Building;
            if (b != null)
            {
                buildingName = RebornLocalization.Get(b.nameKey);
            }
            
            string loc = money ? "FINISH_PREVIOUS_UPGRADE" : "FINISH_PREVIOUS_UPGRADE_AND_BUY_RESOURCES";
            body = RebornLocalization.GetAndReplace(loc, "[VALUE]", resourceName);
            body = body.Replace("[VALUE1]", buildingName);
        }
        
        GFFBuyHardWindow window = null;
        // A non-VIP player blocked by full slots gets the window variant that offers VIP. Every
        // other case uses the plain buy window.
        if (!GameFSM.gameData.GetImVIP() && !notUpgrading)
        {
            window = CityHud.Instance.buyHardWindowWithBecomeVIP;
        }
        else
        {
            window = CityHud.Instance.buyHardWindow;
        }

        // The window's result is forwarded with 0 hard coins, so _callback receives 0 as its
        // second argument from both calls in this method.
        window.Open(body, delegate(bool boughtWithHard)
                          {
                              _callback(boughtWithHard, 0);
                          },
                          updatedActiveTasks,
                          ownedResources);
        
        // The cost is read from GFFBuyHardWindow.Instance after Open, so the logged hardCost is
        // that button's total once the window is open.
        hardCost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;
        
        // Unlike the direct path, this path logs OPEN every time. It uses the existing
        // BuildingData when there is one and otherwise a new record at this manager's position.
        if (_building.BuildingData == null)
        {
            BuildingData d = new BuildingData(transform.position, 0, _building.GetOriginalPrefabName());
            EventTracker.Instance.BuildingActionDDNA(d, "buildingLevelUp", EventTracker.ProcessStatus.OPEN, time, hardCost, _costs);
        }
        else
        {
            EventTracker.Instance.BuildingActionDDNA(_building.BuildingData, "buildingLevelUp", EventTracker.ProcessStatus.OPEN, time, hardCost, _costs);
        }
        
        // false tells the caller that the outcome will come later, through _callback from the
        // window.
        return false;
    }

/// <summary>
/// Returns the VIP limit when GetImVIP is true and the standard limit otherwise.
/// TryToUpgradeBuilding compares its count of tasks with targets against this number.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private int GetMaxNumberOfConstructionAtTheSameTime()
    {
        int number;
        if (GameFSM.gameData.GetImVIP())
        {
            number = MAX_NUMBER_OF_CONSTRUCTIONS_AT_THE_SAME_TIME_VIP;
        }
        else
        {
            number = MAX_NUMBER_OF_CONSTRUCTIONS_AT_THE_SAME_TIME;
        }
        return number;
    }
/// <summary>
/// Allows only one sculptor statue upgrade at a time and checks no resource costs or per-player
/// slot limit. It returns true after adding _newStatue at once when no UPGRADE task targets a
/// statue. Otherwise it returns false, and the statue is added later only if the player pays in the
/// window.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool TryToBuildSculptorStatue(SculptorStatue _newStatue)
    {
        string body = string.Empty;
        Task<TaskTypes> statueUpgradeActiveTask = null;

        // Only the first active UPGRADE task whose target is a Building in the SCULPTOR_STATUE
        // category is kept. Tasks with no Building target are skipped.
        foreach (Reborn.TaskManaging.Task<TaskTypes> task in TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE))
        {
            Building upgradingBuilding = task.GetTarget() as Building;
            if (upgradingBuilding == null)
                continue;

            if (upgradingBuilding.category == BuildingCategories.SCULPTOR_STATUE)
            {
                statueUpgradeActiveTask = task;
                break;
            }
        }
        
        if (statueUpgradeActiveTask == null)
        {
            AddSculptorStatue(_newStatue, true);
            return true;
        }
        
        body = string.Empty;
        string loc = "FINISH_PREVIOUS_UPGRADE";
        SculptorStatue statue = statueUpgradeActiveTask.GetTarget() as SculptorStatue;
        // A target in the statue category that is not a SculptorStatue ends the method here, with
        // false and no window.
        if (statue == null)
            return false;
        
        body = RebornLocalization.GetAndReplace(loc, "[VALUE]", RebornLocalization.Get(_newStatue.nameKey));
        body = body.Replace("[VALUE1]", RebornLocalization.Get(statue.nameKey));

        // The window receives only the blocking task and an empty resource array, because only the
        // busy slot stands in the way.
        List<Task<TaskTypes>> activeTasks = new List<Task<TaskTypes>>(1);
        activeTasks.Add(statueUpgradeActiveTask);
        // If the player declines, this callback does nothing with _newStatue. That differs from
        // PlaceNewBuildingWithHardCoins, which unloads its temporary building.
        GFFBuyHardWindow.Instance.Open(body, delegate(bool paid)
                                             {
                                                 if (paid)
                                                 {
                                                     AddSculptorStatue(_newStatue, true);
                                                 }
                                             },
                                             activeTasks,
                                             new ResourcesCollection<ResourceTypes>[0]);
        return false;
    }
/// <summary>
/// Settles the purchase of tempBuilding. When _paid is true, AddBuilding commits it as new
/// (upgrade, cityData entry and save), and then a START event logs its level 0 time, costs and
/// _hardCoins. When _paid is false, the temporary instance is unloaded. tempBuilding is cleared in
/// both cases, so a second call without a new PlaceTempBuilding finds it null.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void PlaceNewBuildingWithHardCoins(bool _paid, int _hardCoins)
    {
        if (_paid)
        {
            AddBuilding(tempBuilding, true);
            EventTracker.Instance.BuildingActionDDNA(tempBuilding.BuildingData, "buildingLevelUp", EventTracker.ProcessStatus.START, tempBuilding.GetTimeCostInSeconds(0), _hardCoins, tempBuilding.GetLevelCosts(0));
        }
        else
        {
            tempBuilding.Unload();
        }

        tempBuilding = null;
    }
/// <summary>
/// Clones the prefab at _position with no rotation and fits its xSize by ySize footprint to the
/// grid. It calls SnapToGrid when _avoidGridRegister is true and PlaceObjectInGrid otherwise.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Building InstantiateBuilding(Building _buildingPrefab, Vector3 _position, bool _avoidGridRegister)
    {
        Building building = null;
        building = Object.Instantiate(_buildingPrefab, _position, Quaternion.identity);
        if (_avoidGridRegister)
        {
            GridManager.SnapToGrid(building.transform, new Vector2(building.xSize, building.ySize), 0f);
        }
        else
        {
            GridManager.PlaceObjectInGrid(building.transform, new Vector2(building.xSize, building.ySize), 0f, true);
        }

        return building;
    }
/// <summary>
/// Looks for the first prefab in availableBuildings whose name equals _buildingName exactly and
/// returns null when there is none. _isNew is passed on as _avoidGridRegister, so true means the
/// clone is only snapped to the grid.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public Building InstantiateBuilding(string _buildingName, Vector3 _position, bool _isNew)
    {
        Building building = null;
        foreach (Building availableBuilding in availableBuildings)
        {
            if (availableBuilding.name == _buildingName)
            {
                building = availableBuilding;
                break;
            }
        }

        if (building == null)
        {
            return null;
        }

        return InstantiateBuilding(building, _position, _isNew);
    }
/// <summary>
/// Registers a building with the city and may be called again for a building it already holds. When
/// _isNew is true, the building is first upgraded to _lvl, at once if _rightNow is set, and its
/// data is stored in cityData under its id. The Contains check keeps buildingsInsideCity free of
/// duplicates, and snow is applied on every call while the city is snowy.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddBuilding(Building _building, bool _isNew, bool _rightNow = false, int _lvl = 0)
    {
        if (_isNew)
        {
            _building.UpgradeBuilding(_lvl, _rightNow);
            cityData.AddBuilding(_building.GetId(), _building.BuildingData);
        }

        if (!buildingsInsideCity.Contains(_building))
        {
            buildingsInsideCity.Add(_building);
        }

        if (isSnowy)
        {
            SetBuildingSnow(_building, true);
        }

        // A building whose id is already in cityEntities stops here. Recording the headquarters
        // id, adding to cityEntities and saving therefore happen only on its first registration.
        if (cityEntities.ContainsKey(_building.GetId()))
        {
            return;
        }

        if (_building.isHeadQuarter)
        {
            hqEntityId = _building.GetId();
        }

        cityEntities.Add(_building.GetId(), _building);

        if (_isNew)
        {
            // Only new buildings trigger a save here.
            SaveGameManager.Instance.SaveGame();
        }
    }
}
