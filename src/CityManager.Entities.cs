/*
 * Manages the city's entities: it registers buildings, sculptor statues and gladiators in the
 * shared cityEntities dictionary (keyed by id), adds them to cityData and gameData, and removes
 * them again on delete or sale. Mouse clicks are raycast into the world and turned into Fsm state
 * changes (select building, select obstacle, idle), while the arrow and grid helpers are attached
 * to the entity being moved. Mutating paths end with SaveGameManager.SaveGame so the save matches
 * the new state. City level, progress and XP are read from the experience module using the user's
 * total XP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Purchasing;
using System.Runtime.CompilerServices;

public partial class CityManager : MonoBehaviour {

    #region Entities manegement

    /// <summary>
    /// A duplicate id is ignored. A loaded statue (_isNew false) is only registered in
    /// cityEntities. A new one is upgraded before its BuildingData goes into cityData, then listed
    /// inside the city and saved.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddSculptorStatue(SculptorStatue _sculptorStatue, bool _isNew) {
        if (cityEntities.ContainsKey(_sculptorStatue.GetId()))
            return;

        cityEntities.Add(_sculptorStatue.GetId(), _sculptorStatue);

        if (_isNew) {
            _sculptorStatue.UpgradeBuilding();
            cityData.AddBuilding(_sculptorStatue.GetId(), _sculptorStatue.BuildingData);

            if (!buildingsInsideCity.Contains(_sculptorStatue))
                buildingsInsideCity.Add(_sculptorStatue);

            SaveGameManager.Instance.SaveGame();
        }
    }

    /// <summary>
    /// Even when _attach is true, an immovable building gets the arrows detached rather than
    /// attached.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AttachBuildingArrows(Building _newBuilding, bool _attach) {

        if (!_attach) {
            movingBuildingArrows.Detach();
            return;
        }

        if (_newBuilding.canMove)
            movingBuildingArrows.Attach(_newBuilding);
        else
            movingBuildingArrows.Detach();
    }

    /// <summary>
    /// Detaching tolerates either grid being unset. Attaching sizes the main grid to the building's
    /// footprint. A statue with a local bonus also gets a second grid over its area of effect,
    /// tinted with the statue's colour.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AttachBuildingGrid(Building _newBuilding, bool _attach) {

        if (!_attach) {
            if (movingBuildingGrid != null)
                movingBuildingGrid.Detach();

            if (movingStatueGrid != null)
                movingStatueGrid.Detach();
            return;
        }
        else {
            movingBuildingGrid.Attach(_newBuilding.transform, _newBuilding.xSize, _newBuilding.ySize);

            var sculptorStatue = _newBuilding as SculptorStatue;

            if (sculptorStatue != null && !sculptorStatue.bonusIsGlobal) {
                Vector2 intersectionSize = sculptorStatue.GetIntersectionSize();
                // The intersection size is truncated to whole cells: a 2.7 by 3.0 area becomes 2
                // by 3.
                movingStatueGrid.Attach(_newBuilding.transform, (int)intersectionSize.x, (int)intersectionSize.y);
                movingStatueGrid.SetOriginalColor(sculptorStatue.GetStatueRGBColor());
            }
        }
    }

    /// <summary>
    /// Obstacles reuse the building grid and never show the statue grid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AttachObstacleGrid(CityObstacle _obstacle, bool _attach) {

        if (!_attach)
            movingBuildingGrid.Detach();
        else
            movingBuildingGrid.Attach(_obstacle.transform, _obstacle.xSize, _obstacle.ySize);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Transform CastEntityWithMouse(LayerMask _mask) {
        // Casts from the city camera through the cursor, up to 9999 units, against only the layers
        // in _mask. Returns null on a miss.
        Ray cityCameraRay = cityCameraRT.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(cityCameraRay, out hit, 9999, _mask))
            return hit.transform;

        return null;
    }

    #endregion

    #region Building

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SelectBuildingManually(Building building) {
        // Uses the same Hashtable shape as a click selection, with "new" false, so the select
        // state treats it as an existing building.
        Fsm.ChangeState(selectBuildingState, new Hashtable() { { "building", building }, { "new", false } });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnselectBuilding() {
        // Outside the select state this does nothing, so an active obstacle selection or other
        // state is left alone.
        if (Fsm.GetCurrentState() == selectBuildingState)
            Fsm.ChangeState(idleState, null);
    }

    /// <summary>
    /// Returns whether the mouse button is held until it is released. On release it changes Fsm
    /// state for the clicked entity. It returns false for blocked or handled clicks.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool DoSelectionTest(GameObject _currentSelection) {
        // Only a release (a click) selects; its callers ask each frame.
        if (!Input.GetMouseButtonUp(0))
            return Input.GetMouseButton(0);

        // Any open window swallows the click.
        if (GFFWindow.GetOpenedWindows() > 0)
            return false;

        if (BlockInputHelperForWindows.IsBlockingInput())
            return false;

        // While on tutorial, block buildings selection
        if (GameFSM.tutorialHelper.blockingButtons) {
            // During the tutorial only the exception building passes. Obstacles, other buildings
            // and empty clicks are refused without changing state.
            Transform castedEntity = CastEntityWithMouse(buildingAndObstaclesSelectionMask);
            if (castedEntity != null) {
                var building = castedEntity.GetComponent<Building>();
                if (building == null || building != GameFSM.tutorialHelper.exception) {
                    return false;
                }
            }
            else {
                return false;
            }
        }

        // Casts again, since the tutorial branch's cast only runs while the tutorial blocks.
        Transform selectedEntity = CastEntityWithMouse(buildingAndObstaclesSelectionMask);

        // An empty click leaves selection and hides the grid projector.
        if (selectedEntity == null) {
            Fsm.ChangeState(idleState, null);
            gridProjector.gameObject.SetActive(false);

            return false;
        }

        // This runs after the empty-click branch, so a miss still returns to idle even if a UI
        // element is selected.
        if (EventSystem.current != null) {
            GameObject selectedGO = EventSystem.current.currentSelectedGameObject;
            if (selectedGO != null && selectedGO.layer == LayerMask.NameToLayer("UI")) {
                return false;
            }
        }

        Building clickedBuilding = selectedEntity.GetComponent<Building>();
        // Unplaced buildings are not selectable. Selecting a building does not return, so the
        // obstacle check below still runs.
        if (clickedBuilding != null && clickedBuilding.IsPlaced()) {
            Fsm.ChangeState(selectBuildingState, new Hashtable() { { "building", clickedBuilding }, { "new", false } });
        }

        CityObstacle block = selectedEntity.GetComponent<CityObstacle>();

        // Clicking the obstacle that is already selected, or any obstacle in spectator mode, falls
        // through instead of reselecting.
        if (block != null && block.gameObject != _currentSelection && !GameFSM.Instance.isSpectator) {
            Fsm.ChangeState(selectObstacleState, new Hashtable() { { "obstacle", block }, { "new", false } });
            return false;
        }

        // The button is always released at this point, so this returns true only when the camera
        // reports a drag.
        if (Input.GetMouseButtonUp(0) && !cityCameraBehaviour.ThereWasADrag())
            return false;

        return true;
    }

    /// <summary>
    /// Removes the building by id from cityData and cityEntities, frees its grid cells, and
    /// optionally refunds the build cost. It then returns to idle.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DeleteBuilding(Building _target, bool _returnResources) {
        if (_target == null)
            return;

        cityData.RemoveBuilding(_target.GetId());
        cityEntities.Remove(_target.GetId());

        // Unity's Destroy takes effect at the end of the frame, so the transform is still usable
        // below for grid removal and particles.
        if (_target.gameObject != null)
            Destroy(_target.gameObject);

        this.GridManager.RemoveObjectFromGrid(_target.transform, new Vector2(_target.xSize, _target.ySize));

        if (_returnResources) {
            // The refund is always the level-0 cost, whatever level the building reached.
            GFFResourcesCollection[] buildingCosts = _target.GetLevelCosts(0);

            for (int i = 0; i < buildingCosts.Length; i++) {
                GFFResourcesCollection builindingCost = buildingCosts[i];
                GFFResourcesManager.Instance.TryAdd(builindingCost.type, builindingCost.quantity, _target.transform, false, true);
                EventTracker.Instance.AddResource(builindingCost.type, builindingCost.quantity, EventTracker.ResourcesEventsTypes.Construction_Cancel, _target.GetOriginalPrefabName());
            }

            // Statues also return their orb cost. The cast relies on this category only being used
            // by SculptorStatue.
            if (_target.category == BuildingCategories.SCULPTOR_STATUE) {
                SculptorStatue statue = _target as SculptorStatue;
                OrbManager.Instance.Add(statue.statueTaskProperty.orbCost, null);
                EventTracker.Instance.AddOrbs(statue.statueTaskProperty.orbCost, EventTracker.ResourcesEventsTypes.Construction_Cancel, _target.GetOriginalPrefabName());
            }
        }

        Fsm.ChangeState(idleState, null);

        SoundManager.Instance.Play2DSound(defaultDeleteBuilding, SoundManager.SoundMangerAudiomixers.Effects);

        if (removeBuildingParticles != null && _target.transform != null) {
            ParticleSystemManager.Instance.Play(removeBuildingParticles, _target.transform.position, true);
        }
    }

    #endregion

    #region Gladiators

    [MethodImpl(MethodImplOptions.NoInlining)]
    private GameObject InstantiateGladiator(FighterData _data) {
        // Global stat bonuses from city buildings are computed against exampleFighterStats and
        // passed to the new fighter.
        Dictionary<StatType, float> bonusStats = cityData.GetGlobalAccumulatedStatsBonus(exampleFighterStats.fighterStats);

        GameObject entityGO = FighterManager.Instance.InstantiateFighter(_data, false, bonusStats,
            FIGHTER_PREFABS.CITY, FIGHTER_PREFABS.STATS
        );

        // Parenting under the manager keeps gladiators in the city hierarchy.
        entityGO.transform.parent = this.transform;

        return entityGO;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CityFighter AddGladiator(FighterData _data, bool _isNew = true) {
        // A duplicate id returns null before any data, save or analytics side effects.
        if (cityEntities.ContainsKey(_data.id)) return null;

        // A loaded gladiator is already in gameData. Only new ones are added, but both paths save
        // and notify the achievement.
        if (_isNew) {
            GameFSM.gameData.AddFighter(_data);
        }

        EventTracker.Instance.AnalyticsData.RegisterFighterLevelUpDate(_data);
        FighterManager.Instance.UpdatePlayerItemsRaritiesForBotsGeneration();

        SaveGameManager.Instance.SaveGame();

        AchievementGladiatorsLevel.OnGladiatorHired(_data);

        // The GameObject is spawned after the save, then registered in both the list and the
        // dictionary.
        var fighter = InstantiateGladiator(_data).GetComponent<CityFighter>();

        fighterEntities.Add(fighter);
        cityEntities.Add(_data.id, fighter);

        // Fires after registration, so handlers can find the fighter in fighterEntities and
        // cityEntities.
        if (OnGladiatorHired != null) {
            OnGladiatorHired.Invoke(fighter);
        }

        fighter.RefreshStats();

        return fighter;
    }

    /// <summary>
    /// Without an infirmary it shows a localized error and returns false. Otherwise the infirmary's
    /// CanDoAction decides.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanHealGladiator(CityFighter _fighter) {
        Infirmary inf = FindBuilding(UniqueBuildingTypes.INFIRMARY) as Infirmary;

        if (inf == null) {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NEED_INFIRMARY_ERROR"), true);
        }
        else {
            if (inf.CanDoAction(_fighter, "INFIRMARY_BUILDING", true).canDoAction)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns an empty string when hiring is allowed. Otherwise it returns an unlocalized error
    /// key for the caller to translate.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string CanHireFighter() {
        string error = string.Empty;

        var gladiatorResidence = FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE) as GladiatorResidence;

        if (gladiatorResidence == null) {
            error = "NEED_GLADIATOR_RESIDENCE_ERROR";
        }
        else if (gladiatorResidence.GetMaxGladiatorsAllowed() <= this.GetAllGladiators().Count) {
            error = "NEED_TO_UPGRADE_GLADIATOR_RESIDENCE_ERROR";
        }

        return error;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GFFResourcesCollection[] GetCostToRefreshFightersRoster() {
        // The level is offset by one so a level-zero city still pays something: with
        // BASE_REFRESH_FIGHTERS_ROSTER_PRICE at 1000 and city level 2, the cost is 3 * 1000 = 3000
        // gold.
        int cityLvl = GetCityLevel() + 1;
        int cost = cityLvl * BASE_REFRESH_FIGHTERS_ROSTER_PRICE;

        GFFResourcesCollection collection = new GFFResourcesCollection(ResourceTypes.GOLD, cost);

        // Always a single gold entry.
        return new GFFResourcesCollection[1] { collection };
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SellGladiator(CityFighter _fighter, bool _destroyCityFighter = true) {
        // The price is recorded as a Sell event. The gold bar is then refreshed from the current
        // gold amount.
        GFFResourcesCollection[] costs = FighterManager.Instance.GetFighterPrice(_fighter.Data, true);

        EventTracker.Instance.AddResources(costs, EventTracker.ResourcesEventsTypes.Sell, "Gladiator");

        int currentResources = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD);
        CityHud.Instance.goldBar.ManualUpdate(currentResources);

        // Both removals are guarded, so selling a fighter that was never registered does not
        // throw.
        if (fighterEntities.Contains(_fighter))
            fighterEntities.Remove(_fighter);

        if (cityEntities.ContainsKey(_fighter.GetId()))
            cityEntities.Remove(_fighter.GetId());

        GameFSM.gameData.RemoveFighter(_fighter.Data);

        // Passing false leaves the GameObject for the caller to dispose of.
        if (_destroyCityFighter) {
            Destroy(_fighter.gameObject);
        }

        if (OnGladiatorSold != null) {
            // Data is still read after Destroy, which is deferred to the end of the frame.
            OnGladiatorSold.Invoke(_fighter.Data);
        }

        EventTracker.Instance.GladiatorSell(_fighter.Data, costs);

        // Checks if the gladiator is participating in a pending multiplayerEvent
        List<MultiplayerEventData> eventContainsFighter = GameFSM.gameData.SearchFighterFromMultiplayerEvents(_fighter.Data);
        // Each matching event loses this fighter's config and is forced out of date, even when no
        // config matched.
        for (int i = 0; i < eventContainsFighter.Count; i++) {
            if (eventContainsFighter[i] == null) continue;

            foreach (MultiplayerEventData.FighterEventConfig config in eventContainsFighter[i].fightersConfig) {
                if (config.fighterId == _fighter.id) {
                    eventContainsFighter[i].fightersConfig.Remove(config);
                    // Breaking right after Remove keeps the foreach from iterating the list it
                    // just changed.
                    break;
                }
            }

            eventContainsFighter[i].ForceOutdate();
        }

        FighterManager.Instance.UpdatePlayerItemsRaritiesForBotsGeneration();

        // Clear the thumbnail cache
        int thumbnailCacheSlotIndex = GameFSM.userSaveGame.GetThumbnailCacheSlotIndex(_fighter.Data);
        // The thumbnail slot index is looked up from the save data before the save is written
        // below.
        ThumbnailManager.Instance.CacheSystem.FreeSlotRemoveFromDiskAndFreeMemory(thumbnailCacheSlotIndex);

        SaveGameManager.Instance.SaveGame();
    }

    #endregion

    #region City

    /// <summary>
    /// Each building contributes its level plus one, so level-0 buildings still count: levels 0 and
    /// 2 give 1 + 3 = 4. An empty city gives 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int CalculateFame() {
        int totalPoints = 0;

        foreach (KeyValuePair<string, BuildingData> building in cityData.buildings) {
            totalPoints += building.Value.level + 1;
        }

        return totalPoints;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetCityLevel() {
        // Level is derived purely from the user's total XP through the experience module.
        return GetCityLevel(GameFSM.userSaveGame.user.GetXp());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetCityLevel(int _exp) {
        return GameFSM.Instance.prefabs.cityExperienceModule.GetLevel(_exp);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetCityLevelProgress() {
        return GetCityLevelProgress(GameFSM.userSaveGame.user.GetXp());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static float GetCityLevelProgress(int _exp) {
        return GameFSM.Instance.prefabs.cityExperienceModule.GetLevelProgress(_exp);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetExperienceToLevel(int _level) {
        // The module's value is truncated to an int.
        return (int)GameFSM.Instance.prefabs.cityExperienceModule.GetNeededExpToLevelUp(_level);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetTotalExperienceToLevel(int _level) {
        return (int)GameFSM.Instance.prefabs.cityExperienceModule.GetLevelTotalExp(_level);
    }

    /// <summary>
    /// XP earned inside the current level: with 1500 total XP and 1200 needed to reach the current
    /// level, this returns 300.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetCityXP() {
        int cityLevelXP = GetTotalExperienceToLevel(GetCityLevel());
        return GameFSM.userSaveGame.user.GetXp() - cityLevelXP;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetCityTotalXP() {
        return GameFSM.userSaveGame.user.GetXp();
    }

    /// <summary>
    /// Scans gameData rather than cityData and returns the first building whose prefab is
    /// "Headquarters". A missing HQ gives 0, the same as a level-0 HQ.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int GetHqLevel() {
        foreach (KeyValuePair<string, BuildingData> building in GameFSM.gameData.buildings) {
            if (building.Value.originalPrefab == "Headquarters") {
                return building.Value.level;
            }
        }

        return 0;
    }

    /// <summary>
    /// The maximum is the number of configured build levels. It is 0 when hqEntityId does not
    /// resolve to a Building.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetMaxHqLevel() {
        Building building = GetEntity(hqEntityId) as Building;
        if (building != null) {
            return building.buildTaskProperty.levels.Length;
        }
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetHQId() {
        return hqEntityId;
    }
    #endregion
}
