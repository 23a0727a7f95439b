/*
 * Shows a selected building's upgrade window: a title, rows comparing the building's stats now,
 * after the upgrade and at max level, a 3D preview drawn into a texture, and two buttons that pay
 * for the upgrade with resources or with hard coins. Open sets the shared state (myBuilding, time,
 * buildCosts, both button instances) and builds everything, calling CreateRows, which clones a
 * hidden template row through GetNewRow. The buttons call back into TryToUpgrade and
 * UpgradeBuildingInmediately, and CityManager calls back into UpgradeBuilding. Close undoes Open:
 * it destroys the rows and the buttons and turns the renderer's tone mapping back on.
 */
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0618

public partial class GFFBuildingSelectedWindow : GFFWindow
{
    // Open the window and create the rows
    public virtual void Open(Building _selectedBuilding)
    {
        // The base window opens first; the rest of this method only fills in its content.
        base.Open();

        EventTracker.Instance.UIInteraction("View", _selectedBuilding.GetOriginalPrefabName(), "Window");
        // The error group starts hidden. It is shown again below only when no upgrade task can be
        // created.
        errorGrp.SetActive(false);
        // myBuilding must be set before CreateRows and before the button callbacks run, because
        // they all read it.
        myBuilding = _selectedBuilding;

        // This value is passed to CreateRows, which treats it as the index of the next level and
        // uses level - 1 as the current one. For example, 3 compares index 2 with index 3.
        int level = myBuilding.GetLevel();

        tooltip.building = myBuilding;
        isMaxLevel = myBuilding.IsAtMaxLevel();
        GameObject originalBuildingPrefab = null;

        if (!isMaxLevel)
        {
            title.text = RebornLocalization.Get("UPGRADE_BUILDING_TO_LEVEL", RebornLocalization.Get(myBuilding.nameKey),
                (myBuilding.GetLevel() + 1).ToString()).ToUpper();
            // ArabicFix follows every assignment to a text field in this window, so any new text
            // assignment should also be followed by it.
            title.ArabicFix();
        }
        else
        {
            title.text = RebornLocalization.Get(myBuilding.nameKey).ToUpper();
            title.ArabicFix();
        }

        CreateRows(level);

        string errMsg = string.Empty;

        // Checks against BuildingData.level. On failure, errMsg holds the text shown in
        // canUpgradeError below.
        canCreateTask = myBuilding.buildTaskProperty.CanCreateTask(myBuilding, myBuilding.BuildingData.level, out errMsg);
        if (canCreateTask)
        {
            // Costs and time are kept in fields: UpgradeBuilding later logs time, and the button
            // exposes the costs as Costs.
            buildCosts = myBuilding.GetLevelCosts(level);
            time = myBuilding.GetTimeCostInSeconds(level);

            // The buttons exist only when a task can be created; Close checks them for null for
            // this reason. Parenting with worldPositionStays false and zeroing localPosition
            // places each button exactly on its anchor.
            multiResourcesButtonInstance = Instantiate(multiResourcesButtonPrefab);
            multiResourcesButtonInstance.transform.SetParent(multiResourceButtonAnchor, false);
            multiResourcesButtonInstance.transform.localPosition = Vector3.zero;
            // TryToUpgrade is the callback for a resource payment. The button also receives the
            // active UPGRADE tasks, which TryToUpgrade later reads back through ActiveTasks.
            multiResourcesButtonInstance.Initialize(buildCosts, time, TryToUpgrade, "_UPGRADE", TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE));

            hardButtonInstance = Instantiate(hardButtonPrefab);
            hardButtonInstance.transform.SetParent(hardButtonAnchor, false);
            hardButtonInstance.transform.localPosition = Vector3.zero;
            // UpgradeBuildingInmediately is the callback for the hard-coin "quick complete"
            // payment.
            hardButtonInstance.Initialize(time, myBuilding.nameKey, "Building Window Quick Complete", UpgradeBuildingInmediately, TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE), buildCosts);

            EventTracker.Instance.UIInteraction("BuildingInfoWindow", "User can upgrade", "Window");
        }
        else
        {
            EventTracker.Instance.UIInteraction("BuildingInfoWindow", "HQ Needs to be upgraded", "Window");
            errorGrp.SetActive(true);
            canUpgradeError.text = errMsg;
            canUpgradeError.ArabicFix();
        }

        // The preview is a fresh instance of the level's original prefab, separate from the
        // building in the city.
        originalBuildingPrefab = Instantiate(myBuilding.LoadOriginalPrefab(level));

        var idleAnim = originalBuildingPrefab.GetComponent<Animation>();
        if (idleAnim != null && idleAnim.clip != null)
        {
            var aminationClip = idleAnim.clip.name;

            // Clamping keeps the index inside levels. For example, with 5 entries a level of 7
            // uses index 4 and a level of -1 uses index 0.
            var animationLevel = Mathf.Clamp(level, 0, myBuilding.levels.Length - 1);
            // A level-specific idle clip name replaces the prefab's default clip when one is set.
            if (!string.IsNullOrEmpty(myBuilding.levels[animationLevel].idleClipName))
                aminationClip = myBuilding.levels[animationLevel].idleClipName;

            // The indexer returns null for an unknown clip name, so the speed is changed only for
            // a clip that exists; it plays at a quarter of normal speed.
            if (idleAnim[aminationClip] != null)
                idleAnim[aminationClip].speed = 0.25f;
        }

        myBuilding.InstantiateVisualizerPlane(originalBuildingPrefab);
        ObjectRenderer.Instance.ShowPlane = false;

        var rt = buildingImg.GetComponent<RectTransform>();
        // The image's on-screen size in pixels, measured through the HUD camera and truncated to
        // ints, becomes the size of the rendered preview texture.
        var rtSize = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, rt);
        buildingImg.texture = ObjectRenderer.Instance.OpenInstantiated(originalBuildingPrefab,
            myBuilding.GetIconRenderPosition(level), myBuilding.GetIconRenderRotation(level), (int) rtSize.x,
            (int) rtSize.y);
        // Tone mapping stays off while the window is open; Close turns it back on.
        ObjectRenderer.Instance.ToggleToneMapoping(false);

        // Spectators see only the name and stats: both buttons and the error are hidden.
        if (GameFSM.Instance.isSpectator)
        {
            multiResourceButtonAnchor.gameObject.SetActive(false);
            hardButtonAnchor.gameObject.SetActive(false);

            errorGrp.SetActive(false);
            title.text = RebornLocalization.Get(myBuilding.nameKey).ToUpper();
            title.ArabicFix();
        }
        else
        {
            // The anchors are re-enabled explicitly because an earlier spectator view may have
            // left them hidden.
            multiResourceButtonAnchor.gameObject.SetActive(true);
            hardButtonAnchor.gameObject.SetActive(true);

            if (!canCreateTask)
                errorGrp.SetActive(true);

            title.text = RebornLocalization.Get(myBuilding.nameKey).ToUpper();
            title.ArabicFix();
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        // Closes the base window, then restores the renderer state that Open changed.
        base.Close(_withAnimation);

        ObjectRenderer.Instance.ToggleToneMapoping(true);
        ObjectRenderer.Instance.Close();
        
        // The rows are destroyed and the list is replaced, so the next Open starts with an empty
        // rowsList.
        for (int i = 0; i < rowsList.Count; i++)
            Destroy(rowsList[i].gameObject);

        rowsList = new List<BuildingPropertyRow>();

        // A button is only present if the last Open could create a task; destroyed Unity objects
        // also compare equal to null.
        if (hardButtonInstance != null)
            Destroy(hardButtonInstance.gameObject);

        if (multiResourcesButtonInstance != null)
            Destroy(multiResourcesButtonInstance.gameObject);
    }

    protected virtual void CreateRows(int _nextLevel)
    {
        // The argument is the next level's index and prevlevel is the current one. At max level
        // both indexes point to the current level, so every row shows no change; for example, 5 at
        // max gives 4 and 4.
        int prevlevel = _nextLevel - 1;
        int nextLevel = _nextLevel;

        if (myBuilding.IsAtMaxLevel())
            nextLevel = prevlevel;

        // Every component is looked up, so a building with several of them gets a row group for
        // each, in the order of the checks below.
        Alchemist alchemist = myBuilding.GetComponent<Alchemist>();
        Armory armory = myBuilding.GetComponent<Armory>();
        Caravan tent = myBuilding.GetComponent<Caravan>();
        Forge forge = myBuilding.GetComponent<Forge>();
        GladiatorResidence glad = myBuilding.GetComponent<GladiatorResidence>();
        Warehouse wareHouse = myBuilding.GetComponent<Warehouse>();
        Infirmary infirmary = myBuilding.GetComponent<Infirmary>();
        ProductionBuilding prodBuilding = myBuilding.GetComponent<ProductionBuilding>();
        CityResidence cityResidence = myBuilding.GetComponent<CityResidence>();
        Sculptor sculptorBuilding = myBuilding.GetComponent<Sculptor>();
        TrainingBuilding trainingBuilding = myBuilding.GetComponent<TrainingBuilding>();
        Storehouse storeHouse = myBuilding.GetComponent<Storehouse>();
        ClanBuilding clanBuilding = myBuilding.GetComponent<ClanBuilding>();

        // The template is active while it is cloned, so the clones start active. It is hidden
        // again at the end.
        referenceSlate.gameObject.SetActive(true);

        if (armory != null)
        {
            // GetLevelTotalCapacity is passed prevlevel + 1 and nextLevel + 1, an offset of one
            // that the other getters in this method do not take.
            var prevCapacity = armory.GetLevelTotalCapacity(prevlevel + 1);
            var nextCapacity = armory.GetLevelTotalCapacity(nextLevel + 1);
            var maxCapacity = armory.GetMaxLevelCapacity();

            var weaponCapacity = GetNewRow();
            weaponCapacity.InitializeIntRow(myBuilding, "WEAPONS_CAPACITY", weaponsSp, prevCapacity, nextCapacity,
                maxCapacity, "TOOLTIP_WEAPONS_CAPACITY", false, false);
        }

        if (storeHouse != null)
        {
            var storeHouseCapacityPrev = storeHouse.GetLevelTotalCapacity(prevlevel + 1);
            var storeHouseCapacityNext = storeHouse.GetLevelTotalCapacity(nextLevel + 1);
            var storeHouseCapacityMax = storeHouse.GetMaxLevelCapacity();

            var storeHouseCapacity = GetNewRow();
            storeHouseCapacity.InitializeIntRow(myBuilding, "STOREHOUSE_CAPACITY", storehouseSp,
                storeHouseCapacityPrev, storeHouseCapacityNext, storeHouseCapacityMax, "TOOLTIP_CONSUMABLE_CAPACITY", false, false);
        }

        if (tent != null)
        {
            var prevTravel = tent.GetTravelDistance(prevlevel);
            var nextTravel = tent.GetTravelDistance(nextLevel);
            // Each max value here and below is read at the last index of that building's per-level
            // array.
            int maxTravel = tent.GetTravelDistance(tent.travelDistanceLevels.Length - 1);

            var caravanTravelDistance = GetNewRow();
            caravanTravelDistance.InitializeIntRow(myBuilding, "TRAVEL_DISTANCE", caravanSp, prevTravel, nextTravel,
                maxTravel, "TOOLTIP_TRAVEL_DISTANCE", false, false);
        }

        if (forge != null)
        {
            var prevLevelWeapon = forge.GetMaxWeaponLevel(prevlevel);
            var nextLevelWeapon = forge.GetMaxWeaponLevel(nextLevel);
            var maxLevelWeapon = forge.GetMaxWeaponLevel(forge.maxWeaponForgeMetalevel.Length - 1);

            var maxWeaponLevel = GetNewRow();
            maxWeaponLevel.InitializeLvlRow(myBuilding, "WEAPON_MAX_LEVEL", forgeSp, prevLevelWeapon,
                nextLevelWeapon, maxLevelWeapon, "TOOLTIP_WEAPON_MAX_LEVEL");
        }

        if (clanBuilding != null)
        {
            var clanCurrentLevel = clanBuilding.GetMaxCapacity(prevlevel);
            var clanNextLevel = clanBuilding.GetMaxCapacity(nextLevel);
            var clanMaxLevel = clanBuilding.GetMaxCapacity(clanBuilding.maxCapacityForLevel.Length - 1);

            var row = GetNewRow();
            row.InitializeIntRow(myBuilding, "MAX_CLANBUILDING_CAPACITY", clanBuildingSp,
                clanCurrentLevel, clanNextLevel, clanMaxLevel, "TOOLTIP_MAX_CLANBUILDING_CAPACITY", false, false);
        }

        if (glad != null)
        {
            var prevMaxGlad = glad.GetMaxGladiatorsAllowed(prevlevel);
            var nextMaxGlad = glad.GetMaxGladiatorsAllowed(nextLevel);
            int maxMaxGlad = glad.GetMaxGladiatorsAllowed(glad.maxGladiatorsAllowed.Length - 1);

            var maxGladiatorVisible = GetNewRow();
            maxGladiatorVisible.InitializeIntRow(myBuilding, "MAX_GLADIATORS", gladiatorSp, prevMaxGlad,
                nextMaxGlad, maxMaxGlad, "TOOLTIP_MAX_GLADIATORS", false, false);
        }

        if (wareHouse != null)
        {
            // One row is made per resource type, and types whose capacity at the current level is
            // zero or below get no row. The row's icon is that resource's icon.
            foreach (ResourceTypes type in Enum.GetValues(typeof(ResourceTypes)))
            {
                int prevlevelCapacity = wareHouse.GetCapacity(type, prevlevel);
                
                if(prevlevelCapacity <= 0) continue;
                
                int nextlevelCapacity = wareHouse.GetCapacity(type, nextLevel);
                int nextLevelMaxCapacity = wareHouse.GetCapacity(type,wareHouse.storageLevels.Length - 1);

                var warehouseCapacity = GetNewRow();
                warehouseCapacity.InitializeIntRow(myBuilding, "WAREHOUSE_CAPACITY",
                    GFFResourcesManager.Instance.GetResourceIcon(type).sprite, prevlevelCapacity,
                    nextlevelCapacity, nextLevelMaxCapacity, "TOOLTIP_CAPACITY", false, false);
            }
        }

        if (infirmary != null)
        {
            var inFirmaryCurrent = infirmary.GetMaxGladiatorsHealing(prevlevel);
            var inFirmaryNext = infirmary.GetMaxGladiatorsHealing(nextLevel);
            var inFirmaryLvlMax = infirmary.GetMaxGladiatorsHealing(infirmary.maxGladiatorsHealing.Length - 1);

            var maxGladiators = GetNewRow();
            maxGladiators.InitializeIntRow(myBuilding, "MAX_GLADIATORS_HEALING", infirmarySp, inFirmaryCurrent,
                inFirmaryNext, inFirmaryLvlMax, "TOOLTIP_MAX_GLADIATORS_HEALING", false, false);

            var currentTimeFactor = infirmary.GetTimeFactor(prevlevel);
            var nextTimeFactor = infirmary.GetTimeFactor(nextLevel);
            var maxTimeFactor = infirmary.GetTimeFactor(infirmary.timeFactor.Length - 1);

            var infirmaryTimefactor = GetNewRow();
            // Unlike the other float row below, this time factor row passes two extra true flags.
            infirmaryTimefactor.InitializeFloatRow(myBuilding, "INFIRMARY_TIME_FACTOR", infirmarySp,
                currentTimeFactor, nextTimeFactor, maxTimeFactor, "TOOLTIP_INFIRMARY_TIME_FACTOR", true, true);

            var healingTimeBonus = 1f;
            // GetBonus writes the out value, and the row shows 1 minus it. For example, a bonus of
            // 0.8 shows 0.2.
            myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true, false, out healingTimeBonus);
            infirmaryTimefactor.SetBonus(1f - healingTimeBonus);
        }

        if (prodBuilding != null)
        {
            var prodRowSp = GFFResourcesManager.Instance.GetResourceIcon(prodBuilding.resource).sprite;
            var storageCurrent = prodBuilding.GetCapacity(prevlevel);
            var storageNext = prodBuilding.GetCapacity(nextLevel);
            var storageLvlMax = prodBuilding.GetCapacity(prodBuilding.productionLevels.Length - 1);

            var storageProd = GetNewRow();
            storageProd.InitializeIntRow(myBuilding, "MAX_CAPACITY", prodRowSp, storageCurrent, storageNext,
                storageLvlMax, "TOOLTIP_CAPACITY", false, false);
            var storageBonus = 1f;
            // The same production bonus is applied to both the capacity row and the per-hour row.
            myBuilding.GetBonus(BonusTypes.PRODUCTION, true, true, out storageBonus);
            storageProd.SetBonus(storageBonus);

            // The storage variables are reused to hold the hourly production values for the second
            // row.
            storageCurrent = prodBuilding.GetProductionRatioInHours(prevlevel);
            storageNext = prodBuilding.GetProductionRatioInHours(nextLevel);
            storageLvlMax = prodBuilding.GetProductionRatioInHours(prodBuilding.productionLevels.Length - 1);

            var prodPerHour = GetNewRow();
            prodPerHour.InitializeIntRow(myBuilding, "RESOURCES_PER_HOUR", prodRowSp, storageCurrent, storageNext,
                storageLvlMax, "TOOLTIP_PRODUCTION", true, false);
            prodPerHour.SetBonus(storageBonus);
        }

        if (cityResidence != null)
        {
            var prevLevelMod = cityResidence.GetBuildTimeMod(prevlevel);
            var nextLevelMod = cityResidence.GetBuildTimeMod(nextLevel);
            var maxLevelMod =
                cityResidence.GetBuildTimeMod(cityResidence.buildTimeModLevels.Length - 1);

            var residenceTime = GetNewRow();
            residenceTime.InitializeFloatRow(myBuilding, "RESIDENCE_TIME_MODIFIER", residenceSp, prevLevelMod,
                nextLevelMod, maxLevelMod, "TOOLTIP_RESIDENCE_TIME_MODIFIER", false);
        }

        if (sculptorBuilding != null)
        {
            var prevMaxStatues = sculptorBuilding.GetMaxStatues(prevlevel);
            var nextMaxStatues = sculptorBuilding.GetMaxStatues(nextLevel);
            var maxStatues = sculptorBuilding.GetMaxStatues(sculptorBuilding.maxStatuesAllowed.Length - 1);
            var maxStatuesScriptable = GetNewRow();
            maxStatuesScriptable.InitializeIntRow(myBuilding, "MAX_ORNAMENTS", sculptorSp, prevMaxStatues,
                nextMaxStatues, maxStatues, "TOOLTIP_MAX_ORNAMENTS", false, false);
        }

        if (trainingBuilding != null)
        {
            var prevMaxGladiatorLevel = trainingBuilding.GetMaxGladiatorLevel(prevlevel);
            var nextMaxGladiatorLevel = trainingBuilding.GetMaxGladiatorLevel(nextLevel);
            var maxMaxGladiatorLevel =
                trainingBuilding.GetMaxGladiatorLevel(trainingBuilding.maxGladiatorLevelLevels.Length - 1);

            var maxGladiatorLevel = GetNewRow();
            maxGladiatorLevel.InitializeLvlRow(myBuilding, "MAX_GLADIATOR_LEVEL", gladiatorSp, prevMaxGladiatorLevel,
                nextMaxGladiatorLevel, maxMaxGladiatorLevel, "TOOLTIP_MAX_GLADIATOR_LEVEL");
        }

        if (alchemist != null)
        {
            // Three rows are made first and then filled in order: wood, stone, iron. The current
            // ratio comes from the overload without a level, the next ratio uses GetLevel() and
            // the max ratio uses GetMaxLevel().
            var woodDiscount = GetNewRow();
            var stoneDiscount = GetNewRow();
            var ironDiscount = GetNewRow();

            int currentConversion = alchemist.GetReadableConversionRatio(ResourceTypes.WOOD);
            int nextLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.WOOD, alchemist.GetLevel());
            int maxLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.WOOD, alchemist.GetMaxLevel());

            woodDiscount.InitializeIntRow(myBuilding, "ALCHEMIST_DISCOUNT", woodSp, currentConversion, nextLevelConversion, maxLevelConversion, "ALCHEMIST_DISCOUNT_TOOLTIP");
            
            currentConversion = alchemist.GetReadableConversionRatio(ResourceTypes.STONE);
            nextLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.STONE, alchemist.GetLevel());
            maxLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.STONE, alchemist.GetMaxLevel());
            
            stoneDiscount.InitializeIntRow(myBuilding, "ALCHEMIST_DISCOUNT", stoneSp, currentConversion, nextLevelConversion, maxLevelConversion, "ALCHEMIST_DISCOUNT_TOOLTIP");
            
            currentConversion = alchemist.GetReadableConversionRatio(ResourceTypes.IRON);
            nextLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.IRON, alchemist.GetLevel());
            maxLevelConversion = alchemist.GetReadableConversionRatio(ResourceTypes.IRON, alchemist.GetMaxLevel());
            
            ironDiscount.InitializeIntRow(myBuilding, "ALCHEMIST_DISCOUNT", ironSp, currentConversion, nextLevelConversion, maxLevelConversion, "ALCHEMIST_DISCOUNT_TOOLTIP");
        }

        // XP rows are added for every building and always come last.
        var lvlConstraints = myBuilding.buildTaskProperty.levels;
        var currentXP = 0;
        var nextLvlXP = 0;

        // At max level, -1 is passed as the next value instead of reading an entry. Otherwise
        // nextLevel must be a valid index into lvlConstraints.
        if (myBuilding.IsAtMaxLevel())
            nextLvlXP = -1;
        else
            nextLvlXP = lvlConstraints[nextLevel].GetLevelExp();

        var maxLevelXP = 0;

        // currentXP adds up levels 0 to prevlevel, and maxLevelXP adds up all levels. For example,
        // XP values of 100, 200 and 300 with prevlevel 1 give a current value of 300 and a max of
        // 600.
        for (int i = 0; i < lvlConstraints.Length; i++)
        {
            var levelXP = lvlConstraints[i].GetLevelExp();

            if (i <= prevlevel)
                currentXP += levelXP;

            maxLevelXP += levelXP;
        }

        var xp = GetNewRow();
        xp.InitializeXpRow(myBuilding, "XP_POINTS", expSprite, currentXP, nextLvlXP, maxLevelXP, "TOOLTIP_EXPERIENCE");
        // Hides the template so only its clones are visible.
        referenceSlate.gameObject.SetActive(false);
    }

    // Create a new row gameobject
    private BuildingPropertyRow GetNewRow()
    {
        // Each clone goes under the template's parent and becomes its last child, so rows appear
        // in the order they are created. Adding it to rowsList lets Close destroy it.
        BuildingPropertyRow go =
            Instantiate<BuildingPropertyRow>(referenceSlate);
        go.transform.SetParent(referenceSlate.transform.parent, false);
        rowsList.Add(go);

        return go;
    }

    public void TryToUpgrade(bool _paid)
    {
        // Costs and ActiveTasks are read from the resource button, so this callback depends on
        // that button having been created. UpgradeBuilding is handed on as CityManager's
        // completion callback.
        CityManager.Instance.TryToUpgradeBuilding(myBuilding, multiResourcesButtonInstance.Costs,
            multiResourcesButtonInstance.ActiveTasks, UpgradeBuilding);
        EventTracker.Instance.UIInteraction("StartAction", myBuilding.GetOriginalPrefabName(), "Building");
    }

    public void UpgradeBuilding(bool _paid, int _hardCoins)
    {
        // An unpaid result closes the window without upgrading.
        if (!_paid)
        {
            Close();
            return;
        }

        // The false flag starts a normal upgrade. UpgradeBuildingInmediately passes true instead.
        myBuilding.UpgradeBuilding(myBuilding.GetLevel(), false);
        // Logs the upgrade start with the time stored by Open, the hard coins reported by the
        // callback and the button's costs.
        EventTracker.Instance.BuildingActionDDNA(myBuilding.BuildingData, "buildingLevelUp", EventTracker.ProcessStatus.START, time, _hardCoins, multiResourcesButtonInstance.Costs);
        
        Close();
    }

    public void UpgradeBuildingInmediately(bool _paid)
    {
        // The "FinishNow" interaction is logged before the payment result is checked, so it is
        // recorded even when nothing is paid.
        EventTracker.Instance.UIInteraction("FinishNow", myBuilding.GetOriginalPrefabName(), "Building");

        if (_paid)
        {
            // Only a paid result upgrades immediately and logs the spent hard coins, using the
            // hard button's TotalHardCost; the window closes in either case.
            myBuilding.UpgradeBuilding(myBuilding.GetLevel(), true);
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, hardButtonInstance.TotalHardCost,
                EventTracker.ResourcesEventsTypes.SkipBuild, myBuilding.GetOriginalPrefabName());
        }

        Close();
    }
}
