/*
 * Fills one build-menu entry for a building with its localized name, icon and how many the city
 * has against its overall limit, then shows it as either available or locked. Initialize chooses
 * the state from the current HQ level's allowance and the current count in the city. An available
 * entry shows the build time and the first-level resource costs, and its build button places a
 * temporary building through CityManager and then closes all windows. A locked entry gets the
 * disabled material and a label naming the HQ level needed, or a maximum-reached text. Awake hides
 * the four cost slots first, so only resources with a positive cost appear.
 */
using System.Runtime.CompilerServices;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class FENLAREXConstructionInfo : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		gold.gameObject.SetActive(false);
		wood.gameObject.SetActive(false);
		iron.gameObject.SetActive(false);
		stone.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(Building _building)
	{
		building = _building;
		tooltip.building = _building;
		buildName.text = RebornLocalization.Get(_building.nameKey);
		RebornLocalizationExt.ArabicFix(buildName);
		// A building counts as buildable only when the current HQ level allows at least one of it.
		bool buildable = _building.buildTaskProperty.GetMaxAllowed(CityManager.GetHqLevel()) > 0;
		iconBuild.sprite = _building.GetIconBuilding();
		// An existing ClanBuilding is treated as buildable, so it goes on to the count check below
		// instead of getting the HQ-required label.
		if (_building.name == "ClanBuilding")
		{
			if (CityManager.Instance.GetCountBuildingInCity(_building) >= 1)
			{
				buildable = true;
			}
		}
		// Locked by HQ level: the entry is greyed out, the counter is hidden, and the method
		// returns before any cost or click handler is set up.
		if (!buildable)
		{
			labelHqRequired.text = GetNeededHQLevelLabel();
			RebornLocalizationExt.ArabicFix(labelHqRequired);
			DisableImage(iconBuild);
			DisableImage(background);
			enable.SetActive(false);
			disable.SetActive(true);
			infoHowManyHave.gameObject.SetActive(false);
			return;
		}
		int buildingCount = CityManager.Instance.GetCountBuildingInCity(_building);
		// The limit at the current HQ level is already reached.
		if (buildingCount >= _building.GetMaxBuildings())
		{
			int maxHqLevel = CityManager.Instance.GetMaxHqLevel();
			// The label depends on the limit at the highest HQ level. If even that level allows no
			// more, the maximum is reached. Otherwise an HQ upgrade would allow another, so the
			// needed level is shown.
			if (CityManager.Instance.GetCountBuildingInCity(_building) >= _building.GetMaxBuildings(maxHqLevel))
			{
				labelHqRequired.text = RebornLocalization.Get(keyMaxReached);
				RebornLocalizationExt.ArabicFix(labelHqRequired);
			}
			else
			{
				labelHqRequired.text = GetNeededHQLevelLabel();
				RebornLocalizationExt.ArabicFix(labelHqRequired);
			}
			DisableImage(iconBuild);
			DisableImage(background);
			enable.SetActive(false);
			disable.SetActive(true);
		}
		else
		{
			// Index 0 is the cost and time of the first construction.
			infoTime.text = Task<ResourceTypes>.GetFormatedDate(_building.GetTimeCostInSeconds(0));
			resourceCollection = _building.GetLevelCosts(0);
			foreach (ResourcesCollection<ResourceTypes> current in resourceCollection)
			{
				// Resources with zero or negative quantity are skipped, so their slots stay hidden
				// from Awake.
				if (current.quantity <= 0)
				{
					continue;
				}
				if (current.type == ResourceTypes.GOLD)
				{
					gold.gameObject.SetActive(true);
					gold.SetWithQuantityCheck(current, GFFResourcesManager.Instance.GetResourceIcon(ResourceTypes.GOLD).sprite);
				}
				if (current.type == ResourceTypes.IRON)
				{
					iron.gameObject.SetActive(true);
					iron.SetWithQuantityCheck(current, GFFResourcesManager.Instance.GetResourceIcon(ResourceTypes.IRON).sprite);
				}
				if (current.type == ResourceTypes.STONE)
				{
					stone.gameObject.SetActive(true);
					stone.SetWithQuantityCheck(current, GFFResourcesManager.Instance.GetResourceIcon(ResourceTypes.STONE).sprite);
				}
				if (current.type == ResourceTypes.WOOD)
				{
					wood.gameObject.SetActive(true);
					wood.SetWithQuantityCheck(current, GFFResourcesManager.Instance.GetResourceIcon(ResourceTypes.WOOD).sprite);
				}
			}
			enable.SetActive(value: true);
			disable.SetActive(value: false);
			buildButton.OnClickEvent += OnClickHandler;
			// Any nonzero global build-time bonus tints the time text and the clock icon.
			if (GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME, true, null) != 0f)
			{
				infoTime.color = CityHud.Instance.bonusTextColor;
				clock.color = CityHud.Instance.bonusTextColor;
			}
		}
		infoHowManyHave.gameObject.SetActive(true);
		int countBuildingInCity = CityManager.Instance.GetCountBuildingInCity(_building);
		// The total shown is the limit at the last entry of maxAllowedForHQLevel, i.e. the highest
		// HQ level. With 2 built and a cap of 5, it reads "2 <of> 5".
		int maxBuildings = _building.GetMaxBuildings(_building.buildTaskProperty.maxAllowedForHQLevel.Length - 1);
		infoHowManyHave.text = $"{countBuildingInCity} {RebornLocalization.Get(keyOF)} {maxBuildings}";
		RebornLocalizationExt.ArabicFix(infoHowManyHave);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnClickHandler(GameObject _obj)
	{
		Build(building);
		// The click is logged with the original prefab name rather than the localized one.
		EventTracker.Instance.UIInteraction("StartAction", building.GetOriginalPrefabName(), "Building");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetUnlocalizedBuildingName()
	{
		return building.GetOriginalPrefabName();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Build(Building _newBuilding)
	{
		CityManager.Instance.PlaceTempBuilding(_newBuilding);
		GFFWindow.CloseAll(null);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void DisableImage(Image _image)
	{
		_image.material = disabledMaterial;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private string GetNeededHQLevelLabel()
	{
		int buildingCount = CityManager.Instance.GetCountBuildingInCity(building);
		// The scan runs from the current HQ level up to and including the maximum and stops at the
		// first level whose limit exceeds the current count. For example, with 1 built and limits
		// 1, 1, 2 at levels 3, 4, 5, it returns 5. If no level qualifies, the label shows 0.
		int levelLimit = CityManager.Instance.GetMaxHqLevel() + 1;
		int requiredLevel = 0;
		for (int level = CityManager.GetHqLevel(); level < levelLimit; level++)
		{
			int maxBuildings = building.GetMaxBuildings(level);
			if (maxBuildings > buildingCount)
			{
				requiredLevel = level;
				break;
			}
		}
		return $"{RebornLocalization.Get(keyHqRequired)} {requiredLevel}";
	}
}
