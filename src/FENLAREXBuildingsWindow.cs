/*
 * Fills a grid of building entries for one tab category and clears it again. LoadGrid reads the
 * tab's entry prefab and building category from tabsCategories, asks CityManager for the buildings
 * in that category, orders them, and clones one prefab per building under gridTransform. Each
 * clone is also kept in constructionsInfo so SearchBuildingInfo can find it by name. CleanGrid
 * destroys the children and empties that list, so the next LoadGrid starts empty. A global
 * build-time bonus line is shown or hidden on each load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuildingsWindow : GFFGridWindow
{
    #region Nested Classes
    [System.Serializable]
    public class BuildInfo
    {
        public FENLAREXConstructionInfo predeterminateBuild;
        public BuildingCategories buildCategory;
    }
    #endregion
    protected override void Awake()
    {
        base.Awake();
        // Created in Awake so LoadGrid, CleanGrid and SearchBuildingInfo always have a list to
        // work on.
        constructionsInfo = new List<FENLAREXConstructionInfo>();
    }

    public override void Open()
    {
        base.Open();
        EventTracker.Instance.UIInteraction("View", name, "Window");

    }

    public override void LoadGrid(int _category)
    {
        // The prefab and the building category both come from the same tab entry, so _category
        // must be a valid index into tabsCategories.
        FENLAREXConstructionInfo prefab = tabsCategories[_category].predeterminateBuild;
        availableBuildings = CityManager.Instance.GetAvailableBuildings(tabsCategories[_category].buildCategory);
        SortBuildings(availableBuildings);
        foreach (Building building in availableBuildings)
        {
            // A building is at its limit when its count in the city has reached GetMaxBuildings;
            // for example, 1 built with a max of 1 counts as exceeded.
            bool limitExceeded = CityManager.Instance.GetCountBuildingInCity(building) >= building.GetMaxBuildings();
            // Only a Headquarters at its limit is left out of the grid; other buildings at their
            // limit still get an entry.
            if (building.GetOriginalPrefabName().Contains("Headquarters") && limitExceeded)
            {
                continue;
            }
            FENLAREXConstructionInfo buildingInfo = Instantiate<FENLAREXConstructionInfo>(prefab);
            // Passing false keeps the clone's local layout values rather than its world position,
            // so the grid layout places it.
            buildingInfo.transform.SetParent(gridTransform, false);
            buildingInfo.Initialize(building);
            constructionsInfo.Add(buildingInfo);
        }

        float bonus = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME);
        if (bonus != 0f)
        {
            // The bonus fraction becomes a whole percentage; for example, 0.25 gives "25" for the
            // "_BONUS" text.
            string bonusMessage = RebornLocalization.Get("_BONUS", Mathf.RoundToInt(bonus * 100f).ToString());
            bonusText.gameObject.SetActive(true);
            bonusText.text = bonusMessage;
            bonusText.ArabicFix();
            bonusText.color = CityHud.Instance.bonusTextColor;
        }
        else
        {
            bonusText.gameObject.SetActive(false);
        }
    }

    public override void CleanGrid()
    {
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            // Destroy is deferred by Unity to the end of the frame, so the children still count
            // during this loop.
            Destroy(gridTransform.GetChild(i).gameObject);
        }

        while (constructionsInfo.Count > 0)
        {
            constructionsInfo.RemoveAt(0);
        }
    }

    public FENLAREXConstructionInfo SearchBuildingInfo(string _buildingName)
    {
        foreach (var item in constructionsInfo)
        {
            // The comparison ignores case because both names are upper-cased; the first match wins
            // and null means none matched.
            if (item.GetUnlocalizedBuildingName().ToUpper() == _buildingName.ToUpper())
            {
                return item;
            }
        }
        return null;
    }

    void SortBuildings(Building[] availableBuildings)
    {
        // Buildings that can still be built go first
        System.Array.Sort(availableBuildings, (x, y) => {

            // True when the HQ level still allows this building and fewer than its max are built.
            bool isXReachedMax = x.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0 && CityManager.Instance.GetCountBuildingInCity(x) < x.GetMaxBuildings();
            bool isYReachedMax = y.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0 && CityManager.Instance.GetCountBuildingInCity(y) < y.GetMaxBuildings();
            if (isXReachedMax != isYReachedMax)
            {
                if (isXReachedMax)
                {
                    return -1;
                }
                return 1;
            }
            else
            {
                // Buildings in the same group compare equal, so their order within each group is
                // left to Array.Sort.
                return 0;
            }
        });

    }
}
