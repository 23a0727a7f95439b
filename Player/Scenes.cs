using System;
using System.Reflection;
using UnityEngine;

// The scenes' root objects, as the Unity player would create them from the scene files: the real classes with
// the components their scripts fetch, and their serialized fields set. Art is blank: a window's empty references
// get plain child objects (Art), and what no script fetches stays empty.
public static partial class Scenes
{
    static readonly string[] Managers =
    {
        "timeManager", "resourcesManager", "thumbnailManager", "achievementsManager", "onlineManager", "eventTracker",
        "eventSystem", "qualitySettingsConfigurator", "shop", "shopOffers", "liveEventManager", "m_remoteSettingsController",
        "matchsFactory", "crashControl", "blockPlayWindow", "forceUpdateWindow", "banWindow", "taskManager", "neuron",
        "uniAndroidPermission", "gladiatorManager", "itemManager", "consumableManager", "skinManager", "gameSparksUnity",
        "cityExperienceModule", "fighterExperienceModule", "fighterExperienceModuleOld", "fighterExperienceModuleHero",
        "clanExperienceModule", "clanWarsManager", "multiplayerEventsController", "perksManager", "boosterManager",
        "chestRewardGenerator", "hardCoinsSavingsController", "singlePlayerEventsManager", "giftManager", "onlineMessagesController", "visitCityManager",
        "imageDownloader",
    };

    public static readonly string[] BuildOrder = { "Splash", "City", "WorldMap", "ClanWarsMap" };

    public static void Build(string _scene)
    {
        switch (_scene)
        {
            case "Splash":
                Splash();
                break;
            case "PerformanceSceneAndroid":
                new GameObject("FPSQualityAutoSetting").AddComponent<FPSQualityAutoSetting>();
                break;
            case "City":
                City();
                break;
            case "DeveloperScene":
            case "UsersMaintenanceScene":
                DeveloperTools(_scene);
                break;
            case "WorldMap":
                Map(_scene);
                break;
            case "ClanWarsMap":
                ClanWarsMap();
                break;
            default:
                if (_scene.StartsWith("Battle"))
                    Arena(_scene);
                break;
        }
    }

    /// <summary>The City scene's root objects (CityScene.cs).</summary>
    static partial void City();

    /// <summary>The DeveloperScene's and UsersMaintenanceScene's root objects (DeveloperScenes.cs).</summary>
    static partial void DeveloperTools(string _scene);

    /// <summary>The WorldMap and ClanWarsMap scenes' root objects (MapScenes.cs).</summary>
    static partial void Map(string _scene);

    /// <summary>A combat arena's root objects (ArenaScene.cs).</summary>
    static partial void Arena(string _scene);

    /// <summary>The first combat's match, on the Splash scene's GameFSM (ArenaScene.cs).</summary>
    static partial void FirstCombat(GameFSM _game);

    /// <summary>A child object of _parent holding a new T, hidden until the game shows it.</summary>
    static T Child<T>(Component _parent) where T : Component
    {
        GameObject child = _parent.transform is RectTransform ? new GameObject(typeof(T).Name, typeof(RectTransform)) : new GameObject(typeof(T).Name);
        child.SetActive(false);
        child.transform.SetParent(_parent.transform);
        return child.AddComponent<T>();
    }

    /// <summary>
    /// A window's art, as its prefab holds it: each of its serialized references to a component or object that
    /// is still empty gets a child object of that kind, filled the same way down to _depth levels.
    /// </summary>
    static void Art(Component _window, int _depth = 2)
    {
        if (_window is GFFWindow window && window.background == null)
            window.background = EngineLoop.CreatePrefab("background").AddComponent<RebornButton>().gameObject;
        for (Type type = _window.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A reference to the city's buildings or fighters is set as the window opens, not art; so is a window's backdrop,
                // and the developer scene's menu (a part that holds one wakes it, which turns the developer tools on).
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) || field.GetValue(_window) as UnityEngine.Object != null
                    || typeof(AbstractEntity).IsAssignableFrom(field.FieldType) || field.Name == "instancedBackground" || field.FieldType == typeof(DeveloperMenu))
                    continue;
                bool plain = field.FieldType == typeof(GameObject) || field.FieldType == typeof(RectTransform) || field.FieldType == typeof(Transform);
                if (!plain && !(typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && _depth > 0))
                    continue;
                // A UI object's parts are UI objects, with a rect, on the UI layer.
                GameObject child = field.FieldType == typeof(RectTransform) || _window.transform is RectTransform ? new GameObject(field.Name, typeof(RectTransform)) : new GameObject(field.Name);
                if (child.transform is RectTransform)
                    child.layer = LayerMask.NameToLayer("UI");
                child.transform.SetParent(_window.transform);
                if (plain)
                {
                    field.SetValue(_window, field.FieldType == typeof(GameObject) ? (object)child : child.transform);
                    continue;
                }
                Component part = child.AddComponent(field.FieldType);
                field.SetValue(_window, part);
                if (part is MonoBehaviour) Art(part, _depth - 1);
            }
        }
    }

    /// <summary>The first scene: the GameFSM object and the prefabs its fields point at.</summary>
    static void Splash()
    {
        GameObject root = new GameObject("GameFSM");
        // The scene's objects wake once all their fields are set, as a scene file loads.
        root.SetActive(false);
        root.AddComponent<SaveGameManager>();
        DoNewVersionOperations versions = root.AddComponent<DoNewVersionOperations>();
        versions.newLeagueEvent = ScriptableObject.CreateInstance<LeagueEvent>();
        versions.newLeagueEvent.divisions = new[] { new LeagueEvent.DivisionInfo() };
        root.AddComponent<LocalNotificationsManager>();
        root.AddComponent<HelpShiftManager>();
        root.AddComponent<SoundManager>();
        GameFSM game = root.AddComponent<GameFSM>();
        game.gamePWD = "save-games-key";
        game.gameVersion = "1.0.0";
        game.compatibilityVersion = 1;
        game.enableSaveGame = true;
        game.loadingState.isLoadingState = true;
        game.downloadContentState.localizationDownloader = root.AddComponent<CSVDownloader>();
        game.downloadContentState.localizationDownloader.fileBundles.Add(new CSVBundle { name = "localization" });

        // The manager prefabs the scene points at: one prefab asset a field, holding that component.
        foreach (string name in Managers)
        {
            FieldInfo field = typeof(PrefabForInstantiate).GetField(name);
            field.SetValue(game.prefabs, EngineLoop.CreatePrefab(name).AddComponent(field.FieldType));
        }
        game.prefabs.timeManager.gameObject.AddComponent<UnbiasedTime>();
        // A saved task finds its properties again by id among the buildings' task properties.
        game.prefabs.taskManager.pathTaskProperties = "Buildings/Logic";
        game.prefabs.itemManager.forgeWildCardItem = Resources.Load<EquipableItemPrefab>("EquipableItems/SCRAP/ForgeWildCard");
        ItemManagers(game.prefabs);
        game.prefabs.onlineManager.gameObject.AddComponent<InternetConnectionChecker>();
        game.prefabs.onlineManager.conflictWindow = Child<SaveGameConflictWindow>(game.prefabs.onlineManager);
        game.prefabs.onlineManager.socialConflictWindow = Child<SaveGameSocialConflictWindow>(game.prefabs.onlineManager);
        foreach (Component window in new Component[] { game.prefabs.onlineManager.conflictWindow, game.prefabs.onlineManager.socialConflictWindow,
                 game.prefabs.blockPlayWindow, game.prefabs.forceUpdateWindow, game.prefabs.banWindow })
            Art(window);
        game.prefabs.forceUpdateWindow.androidUrl = "https://store.example/game";
        game.prefabs.onlineManager.gameObject.AddComponent<GameSparksManager>();
        game.prefabs.resourcesManager.gameObject.AddComponent<OrbManager>().orbsDefinition = Resources.Load<OrbsDefinition>("Orbs/OrbsDefinition");
        game.prefabs.perksManager.perks = Resources.LoadAll<Perk>("Clans/Perks");
        // The resources' icons, and the city's base storage, which the starting tutorial fills for the first building.
        game.prefabs.resourcesManager.resourcesDefinition = Resources.Load<GFFResourcesDefinition>("ResourcesDefinition");
        game.prefabs.resourcesManager.resourceOptions = Array.ConvertAll(new[] { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.STONE, ResourceTypes.IRON, ResourceTypes.TOKEN_CHALLENGE_WOOD },
            type => (ResourcesOptions<ResourceTypes>)new GFFResourceOptions { type = type, initialCapacity = 1000 });
        CityEconomy(game.prefabs.resourcesManager);
        game.prefabs.thumbnailManager.gameObject.AddComponent<Camera>();
        game.prefabs.thumbnailManager.gameObject.AddComponent<ThumbnailsCache>();
        FirstCombat(game);
        Gladiators(game);
        Online(game);
        ShopPrefabs(game);
        PvpPrefabs(game);
        ClanWarsPrefab(game);
        ToolPrefabs(game);
        root.SetActive(true);
    }
}
