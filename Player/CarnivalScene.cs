using System.Collections.Generic;
using UnityEngine;

// The live event's carnival: on the Splash scene's GameFSM, the live-event manager's carnival configurator and the image
// downloader; in the City scene, the place where the carnival's city piece stands; in the city HUD prefab, the season
// merchant's window. Art is blank.
public static partial class Scenes
{
    /// <summary>The live-event manager's carnival configurator, which loads an event's carnival's assets; the season's resources.</summary>
    static void CarnivalPrefabs(GameFSM _game)
    {
        _game.prefabs.liveEventManager.carnivalConfigurator = ScriptableObject.CreateInstance<CarnivalConfigurator>();
        // The season's keys and ticket, with no storage limit: a missing one is bought with hard coins (one for 10, ten for 80).
        List<ResourcesOptions<ResourceTypes>> options = new List<ResourcesOptions<ResourceTypes>>(_game.prefabs.resourcesManager.resourceOptions);
        foreach (ResourceTypes type in new[] { ResourceTypes.CHRISTMAS_REGULAR_KEY, ResourceTypes.CHRISTMAS_SPECIAL_KEY, ResourceTypes.CHRISTMAS_SPECIAL_TICKET })
            options.Add(new GFFResourceOptions { type = type, isConvertible = true, hardCoinConversion = new ResourcesHCStepEquation { steps = Steps(1, 10, 10, 80) } });
        _game.prefabs.resourcesManager.resourceOptions = options.ToArray();
    }

    /// <summary>The city's place for a carnival's piece (its merchant and spin): behind the headquarters, in the camera's view.</summary>
    static void CarnivalCity(CityManager _city)
    {
        _city.seasonEventPlaceHolder = new GameObject("SeasonEventPlaceHolder").transform;
        _city.seasonEventPlaceHolder.position = new Vector3(20f, 0f, 29f);
    }

    /// <summary>
    /// The season merchant's window: its two chests (the small one and the special one, each with its keys' count, the
    /// button that buys a key with hard coins, the pay-in-keys button that opens it and its picture), the theme weapons'
    /// row (a template copied a weapon), the event's time left and the weapons' rank; its chests' rewards come from the
    /// game's chest reward generator. The window is a prefab of its own, active: it hides itself as it wakes.
    /// </summary>
    static void SeasonMerchantWindow(CityHud _hud)
    {
        SeasonEventMerchantWindow window = _hud.seasonEventMerchantWindow;
        window.runThumbanails = true;
        Unset(window, "rewardGenerator");
        window.rewardGenerator = GameFSM.Instance.prefabs.chestRewardGenerator;
        window.chests = new[] { SeasonChest(window, "smallChest", SeasonEventMerchantWindow.ChestType.SMALL_CHEST),
            SeasonChest(window, "specialChest", SeasonEventMerchantWindow.ChestType.SPECIAL_CHEST) };
        window.weaponTemplate.transform.SetParent(Mark(window, "weapons"));
        window.weaponTemplate.gameObject.AddComponent<RectTransform>();
        Frame(window.weaponTemplate.gameObject.AddComponent<Thumbnail>());
        window.weaponTemplate.gameObject.SetActive(false);
        window.transform.SetParent(EngineLoop.CreatePrefab(window.name).transform);
        window.gameObject.SetActive(true);
    }

    static SeasonEventMerchantWindowChest SeasonChest(SeasonEventMerchantWindow _window, string _name, SeasonEventMerchantWindow.ChestType _type)
    {
        SeasonEventMerchantWindowChest chest = Widget<MerchantResourcesBarUpdate>(_window, _name).gameObject.AddComponent<SeasonEventMerchantWindowChest>();
        chest.type = _type;
        chest.userResources = chest.GetComponent<MerchantResourcesBarUpdate>();
        Art(chest.userResources, 1);
        Art(chest, 1);
        chest.buyButton.Button.targetGraphic = chest.buyButton.gameObject.AddComponent<UnityEngine.UI.Image>();
        Art(chest.buyResource, 1);
        CostButton(chest.openButton);
        Frame(chest.thumbnail);
        return chest;
    }
}
