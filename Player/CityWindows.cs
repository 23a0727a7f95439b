using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The city HUD's windows that the city's jobs open (upgrade, speed up, cancel, obstacles, level up, alchemist,
// options, naming), as the HUD prefab holds them: their art blank, each down to the parts their scripts fill.
public static partial class Scenes
{
    static void CityWindows(CityHud _hud)
    {
        // The HUD's canvas is drawn by its own flat camera (GladiatorWindows names it): a floating panel stands where the city's camera shows its building.
        _hud.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        _hud.hudCamera.orthographic = true;
        MonoBehaviour[] windows = { _hud.buildingSelectedButtons, _hud.obstacleSelectedButtons, _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow,
            _hud.buyHardWindow, _hud.yesNoWindow, _hud.buyWindow, _hud.levelUpWindow, _hud.alchemisWindow, _hud.optionWindow, _hud.sculptorStatueSelectedWindow };
        // A building's window: the buttons it makes (pay in resources, pay in hard coins) are prefabs of their own.
        foreach (GFFBuildingSelectedWindow window in new[] { _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow, _hud.sculptorStatueSelectedWindow })
        {
            Unset(window, "multiResourcesButtonPrefab");
            Unset(window, "hardButtonPrefab");
            window.multiResourcesButtonPrefab = MultiResourceButton();
            window.hardButtonPrefab = UIPrefab<GFFBuyHardButton>("BuyHardButton");
        }
        foreach (MonoBehaviour window in windows)
            ArtDeep(window, 3);
        // The alchemist's window: a bar for each resource it turns into gold, its slider (on the screen) ending where its ratio stands.
        _hud.alchemisWindow.resources = new System.Collections.Generic.List<AlchemistResourceBar>();
        foreach (ResourceTypes type in new[] { ResourceTypes.WOOD, ResourceTypes.STONE, ResourceTypes.IRON })
        {
            AlchemistResourceBar bar = Child<AlchemistResourceBar>(_hud.alchemisWindow);
            bar.name = type.ToString();
            bar.m_resourceType = type;
            bar.m_resourceIcons = new UnityEngine.UI.Image[0];
            ArtDeep(bar, 2);
            ((RectTransform)bar.m_resourceSlider.transform).sizeDelta = new Vector2(10f, 1f);
            ((RectTransform)bar.m_resourceRatio.transform).anchoredPosition = new Vector2(5f, 0f);
            bar.gameObject.SetActive(true);
            _hud.alchemisWindow.resources.Add(bar);
        }
        // These are themselves the button they take as they wake (an obstacle's panel, a harvest icon, a price).
        OwnButton(_hud.obstacleSelectedButtons, _hud.obstacleSelectedButtons.btn);
        OwnButton(_hud.harvestIcon, _hud.harvestIcon.myButton);
        OwnButton(_hud.buildingSelectedButtons.IconHarvest, _hud.buildingSelectedButtons.IconHarvest.myButton);
        OwnButton(_hud.buyWindow.resourcesButton, _hud.buyWindow.resourcesButton.uiButton);
        // The headquarters' window lists what its next level unlocks, an entry with its building's tooltip each.
        _hud.headquarterSelectedWindow.defaultUnlockBuilding.gameObject.AddComponent<BuildingTooltipButton>();
        // The level-up window's chest, touched open, and its rewards' window, as a pending reward's (ShopWindows).
        CityLevelUpWindow levelUp = _hud.levelUpWindow;
        foreach (string made in new[] { "chestRewardInstance", "chestRewardsWindowInstance", "chestRewardsWindowPrefab" })
            Unset(levelUp, made);
        Unset(levelUp.loadChesthelper, "chestPrefab");
        levelUp.loadChesthelper.chestPrefab = Resources.Load<ChestController>("Chests/Chest");
        levelUp.chestRewardsWindowPrefab = ChestRewardsWindowPrefab();
        // What follows a building or an obstacle on the screen.
        foreach (GFFUIFloat widget in new GFFUIFloat[] { _hud.progressBarPrefab, _hud.harvestIcon, _hud.manualTaskIcon, _hud.placeBuildingsButtons,
                 _hud.obstacleSelectedButtons, _hud.buildingSelectedButtons.top, _hud.buildingSelectedButtons.bottom })
            widget.floating = true;
        // The selected building's panel: its own buttons, and a speed-up that asks before it pays.
        foreach (PlaceBuildingsButtons anchor in new[] { _hud.buildingSelectedButtons.top, _hud.buildingSelectedButtons.bottom })
        {
            anchor.okButton.gameObject.SetActive(false);
            anchor.noButton.gameObject.SetActive(false);
        }
        // Its buttons stand on the floating anchor under the building, so a touch on one is over the building.
        BuildingSelectedButtons selected = _hud.buildingSelectedButtons;
        foreach (Component part in new Component[] { selected.upgradeButton, selected.infoButton, selected.cancelButton, selected.hardCoinButton, selected.specialButton,
                 selected.hireGladiatorButton, selected.placeStatueButton, selected.claimStatueButton, selected.replaceButton, selected.leftButton, selected.rightButton,
                 selected.IconHarvest, selected.bar, selected.barGO.transform })
            part.transform.SetParent(selected.bottom.transform, false);
        _hud.buildingSelectedButtons.hardCoinButton.launchConfirmationWindow = true;
        _hud.buildingSelectedButtons.hardCoinButton.buyHardTitleKey = "SPEED_UP_TITLE";
        _hud.buildingSelectedButtons.hardCoinButton.buyHardMessageKey = "SPEED_UP_MESSAGE";
        // An obstacle's panel asks with its texts.
        _hud.obstacleSelectedButtons.buyTitleKey = "REMOVE_OBSTACLE_TITLE";
        _hud.obstacleSelectedButtons.buyMessageKey = "REMOVE_OBSTACLE_MESSAGE";
        // What a window makes as it opens is not art.
        foreach (GFFBuildingSelectedWindow window in new[] { _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow, _hud.sculptorStatueSelectedWindow })
        {
            Unset(window, "multiResourcesButtonInstance");
            Unset(window, "hardButtonInstance");
        }
        // A building a window or icon points at is the city's, set as it opens: no art.
        foreach (Component root in new Component[] { _hud, _hud.constructionWindow.tabsCategories[0].predeterminateBuild })
            foreach (Building building in root.GetComponentsInChildren<Building>(true))
                UnityEngine.Object.DestroyImmediate(building.gameObject);
        // The windows and panels are prefabs of their own, active: each hides itself as it wakes.
        foreach (MonoBehaviour window in new MonoBehaviour[] { _hud.writeNameWindow, _hud.constructionWindow, _hud.placeBuildingsButtons }.Concat(windows))
        {
            window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
            window.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The hard coins' prices, on the resources manager prefab: of a wait (a minute 1, an hour 20, a day 200) and of
    /// the resources missing for a purchase (100 for 1, 1000 for 5).
    /// </summary>
    static void CityEconomy(GFFResourcesManager _manager)
    {
        _manager.skipTimeCost = new GFFResourcesStepEquation { steps = Steps(60, 1, 3600, 20, 86400, 200) };
        foreach (ResourcesOptions<ResourceTypes> option in _manager.resourceOptions)
        {
            option.hardCoinConversion = new ResourcesHCStepEquation { steps = Steps(100, 1, 1000, 5) };
            option.isConvertible = true;
        }
    }

    static ResourcesHCStepEquation.Step[] Steps(params float[] _pairs)
    {
        return Enumerable.Range(0, _pairs.Length / 2).Select(i => new ResourcesHCStepEquation.Step { xValue = _pairs[2 * i], gems = _pairs[2 * i + 1] }).ToArray();
    }

    /// <summary>Each resource bar of the HUD shows its resource.</summary>
    static void HudBars(ResourceHud _hud)
    {
        foreach (ResourceTypes type in new[] { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.IRON, ResourceTypes.STONE, ResourceTypes.HARD_COIN })
        {
            string bar = type == ResourceTypes.HARD_COIN ? "hardBar" : type.ToString().ToLowerInvariant() + "Bar";
            ((GFFResourcesBar)typeof(ResourceHud).GetField(bar, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(_hud)).type = type;
        }
    }

    /// <summary>A pay-in-resources button: its slots for the costs, on one background, and its button's image.</summary>
    static GFFMultiResourceButton MultiResourceButton()
    {
        GFFMultiResourceButton button = UIPrefab<GFFMultiResourceButton>("MultiResourceButton");
        Transform slots = Mark(button, "resources");
        slots.gameObject.AddComponent<RectTransform>();
        slots.gameObject.AddComponent<UnityEngine.UI.Image>();
        button.resourceIconPairs = new GFFResourceIconPair[4];
        for (int i = 0; i < button.resourceIconPairs.Length; i++)
        {
            button.resourceIconPairs[i] = Child<GFFResourceIconPair>(slots);
            button.resourceIconPairs[i].gameObject.SetActive(true);
            ArtDeep(button.resourceIconPairs[i], 1);
        }
        button.buyButton.Button.targetGraphic = button.buyButton.gameObject.AddComponent<UnityEngine.UI.Image>();
        return button;
    }

    /// <summary>What a city level gives: 200 gold and 10 hard coins each.</summary>
    static CityLevelUpRewardsSO CityLevelUpRewards()
    {
        CityLevelUpRewardsSO rewards = ScriptableObject.CreateInstance<CityLevelUpRewardsSO>();
        RewardCollection[] fixedRewards = Array.ConvertAll(new[] { ResourceTypes.GOLD, ResourceTypes.HARD_COIN }, type =>
        {
            ResourceReward reward = ScriptableObject.CreateInstance<ResourceReward>();
            reward.resourceType = type;
            reward.key = "_" + type;
            return new RewardCollection { rewardType = reward, quantity = type == ResourceTypes.GOLD ? 200 : 10 };
        });
        rewards.levels = new[] { new CityLevelUpRewardsSO.Level { fixedRewards = new RewardCollection.FixedRewardArray { array = fixedRewards }, randomRewards = new RandomReward.RandomRewardArray() } };
        return rewards;
    }

    static void OwnButton(MonoBehaviour _part, RebornButton _art)
    {
        UnityEngine.Object.DestroyImmediate(_art.gameObject);
        _part.gameObject.AddComponent<RebornButton>();
    }

    /// <summary>A UI prefab holding a T, its art blank.</summary>
    static T UIPrefab<T>(string _name) where T : MonoBehaviour
    {
        GameObject prefab = EngineLoop.CreatePrefab(_name);
        prefab.AddComponent<RectTransform>();
        T part = prefab.AddComponent<T>();
        ArtDeep(part, 2);
        return part;
    }

    static bool Under(Transform _part, Transform _root)
    {
        return _part != null && (_part == _root || Under(_part.parent, _root));
    }

    /// <summary>Art, down to _depth levels, also through the parts already there (the window's own children).</summary>
    static void ArtDeep(MonoBehaviour _window, int _depth)
    {
        Art(_window, 1);
        if (_depth <= 1)
            return;
        for (Type type = _window.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                MonoBehaviour part = field.GetValue(_window) as MonoBehaviour;
                if (part != null && part != _window && Under(part.transform, _window.transform))
                    ArtDeep(part, _depth - 1);
            }
    }
}
