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
        MonoBehaviour[] windows = { _hud.buildingSelectedButtons, _hud.obstacleSelectedButtons, _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow,
            _hud.buyHardWindow, _hud.yesNoWindow, _hud.buyWindow, _hud.levelUpWindow, _hud.alchemisWindow, _hud.optionWindow };
        // A building's window: the buttons it makes (pay in resources, pay in hard coins) are prefabs of their own.
        foreach (GFFBuildingSelectedWindow window in new[] { _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow })
        {
            UnityEngine.Object.DestroyImmediate(window.multiResourcesButtonPrefab.gameObject);
            UnityEngine.Object.DestroyImmediate(window.hardButtonPrefab.gameObject);
            window.multiResourcesButtonPrefab = UIPrefab<GFFMultiResourceButton>("MultiResourceButton");
            window.hardButtonPrefab = UIPrefab<GFFBuyHardButton>("BuyHardButton");
        }
        foreach (MonoBehaviour window in windows)
            ArtDeep(window, 3);
        // What a window makes as it opens is not art.
        foreach (GFFBuildingSelectedWindow window in new[] { _hud.buildingSelectedWindow, _hud.headquarterSelectedWindow })
        {
            UnityEngine.Object.DestroyImmediate(window.multiResourcesButtonInstance.gameObject);
            UnityEngine.Object.DestroyImmediate(window.hardButtonInstance.gameObject);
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
            option.hardCoinConversion = new ResourcesHCStepEquation { steps = Steps(100, 1, 1000, 5) };
    }

    static ResourcesHCStepEquation.Step[] Steps(params float[] _pairs)
    {
        return Enumerable.Range(0, _pairs.Length / 2).Select(i => new ResourcesHCStepEquation.Step { xValue = _pairs[2 * i], gems = _pairs[2 * i + 1] }).ToArray();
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
