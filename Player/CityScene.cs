using UnityEngine;

// The City scene's root objects: the city's camera, grid, manager, NPCs and the HUD factory, whose "CityHud"
// prefab (the HUD's canvas layers and its windows, art blank) the scene's assets hold.
public static partial class Scenes
{
    static partial void City()
    {
        // The league asset, as the Splash scene holds it.
        LeagueEvent league = GameFSM.Instance.GetComponent<DoNewVersionOperations>().newLeagueEvent;
        if (Resources.Load("CityHud") == null)
            Resources.Add("CityHud", HudRoot(CityHudPrefab(league)));

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.SetPositionAndRotation(CityCameraPosition, CityCameraRotation);
        camera.AddComponent<Camera>();
        RectCameraBounds bounds = camera.AddComponent<RectCameraBounds>();
        bounds.referencePosition = new Vector3(20f, 0f, 20f);
        bounds.width = bounds.height = 40f;
        camera.AddComponent<RTSCamera>();
        camera.AddComponent<CameraBehaviour>();

        // The grid makes its slots as it wakes, from its size.
        GameObject gridObject = new GameObject("Grid");
        gridObject.SetActive(false);
        GFFGridManager grid = gridObject.AddComponent<GFFGridManager>();
        grid.squareSize = 1f;
        grid.bounds = new Bounds(bounds.referencePosition, new Vector3(40f, 0f, 40f));
        gridObject.SetActive(true);

        // The obstacles around the headquarters: two trees and a rock, each paid to clear (one tree more than the storage holds) and giving what it holds.
        Obstacle("Tree", new Vector3(16f, 0f, 14f), ResourceTypes.GOLD, 50, ResourceTypes.WOOD, 40);
        Obstacle("Tree", new Vector3(27f, 0f, 14f), ResourceTypes.GOLD, 2000, ResourceTypes.WOOD, 40);
        Obstacle("Rock", new Vector3(14f, 0f, 20f), ResourceTypes.WOOD, 100, ResourceTypes.HARD_COIN, 20);

        GameObject root = new GameObject("CityManager");
        root.SetActive(false);
        CityManager city = root.AddComponent<CityManager>();
        city.screenResolutionChanger = EngineLoop.CreatePrefab("ScreenResolutionChanger").AddComponent<ScreenResolutionChanger>();
        city.screenResolutionChanger.gameObject.AddComponent<Camera>();
        city.screenResolutionChanger.renderMaterial = new Material((Shader)null);
        city.movingBuildingArrows = EngineLoop.CreatePrefab("MovingBuildingArrows").AddComponent<MovingBuildingArrows>();
        // The four arrows stand two units out from a selected building's sides: a building is moved by dragging it.
        city.movingBuildingArrows.arrowSize = 2f;
        city.movingBuildingArrows.arrows = new Transform[4];
        for (int i = 0; i < 4; i++)
            city.movingBuildingArrows.arrows[i] = Mark(city.movingBuildingArrows, "arrow");
        city.movingBuildingGrid = EngineLoop.CreatePrefab("MovingBuildingGrid").AddComponent<MovingBuildingGrid>();
        city.movingStatueGrid = EngineLoop.CreatePrefab("MovingStatueGrid").AddComponent<MovingBuildingGrid>();
        Art(city.movingBuildingGrid);
        Art(city.movingStatueGrid);
        // The transform a grid goes back under is the city's, set as the city wakes, not art.
        city.movingBuildingGrid.originalTr = city.movingStatueGrid.originalTr = null;
        city.gridProjector = new GameObject("GridProjector").AddComponent<Projector>();
        city.capturePrefab = EngineLoop.CreatePrefab("ClanBannerCapture");
        Art(city.capturePrefab.AddComponent<ClanBannerCapture>(), 3);
        foreach (UIBannerImage image in city.capturePrefab.GetComponentsInChildren<UIBannerImage>(true)) (image.material = new Material((Shader)null)).SetTexture("_Swatch", new Texture2D(1, 1));
        city.headQuarter = Resources.Load<Building>("Buildings/Logic/Headquarters");
        city.updateSignboard = EngineLoop.CreatePrefab("UpdateSignboard");
        // The effect a building shows when its task waits to be completed.
        city.buildingReadyParticlesBig = city.buildingReadyParticlesSmall = EngineLoop.CreatePrefab("BuildingReadyParticles");
        city.buildingReadyParticlesSmall.AddComponent<ParticleSystem>();
        city.levelUpRewards = CityLevelUpRewards();
        root.SetActive(true);
        CityTouches(city, grid.bounds);
        CityDebugHud();

        // The camera that draws a building's (or a fighter's) preview into a window.
        GameObject preview = new GameObject("ObjectRenderer");
        Art(preview.AddComponent<ObjectRenderer>());

        GameObject npcs = new GameObject("CityNPCsManager");
        npcs.AddComponent<Gamelogic.Colors.PaletteGenerator>();
        npcs.AddComponent<CityNPCsManager>().npcPrefabs = new[] { CityNPCPrefab() };
        HudFactoryWithNameSign();

        // The city's tutorial: its first stage gives a new city its first buildings and has the residence built.
        StartingTutorial starting = ScriptableObject.CreateInstance<StartingTutorial>();
        starting.startingBuildings = new[] { new StartingTutorial.BuildingPosition { building = city.headQuarter, position = bounds.referencePosition } };
        starting.startingResources = new[] { new GFFResourcesCollection { type = ResourceTypes.GOLD, quantity = 300 }, new GFFResourcesCollection { type = ResourceTypes.WOOD, quantity = 200 } };
        starting.buildingToBuild = Resources.Load<Building>("Buildings/Logic/GladiatorResidence");
        starting.buildingConstructionTab = 1;
        starting.introPrefab = EngineLoop.CreatePrefab("CityIntro").AddComponent<CityIntro>();
        starting.introPrefab.cameraPathAnimator = starting.introPrefab.gameObject.AddComponent<CameraPathAnimator>();
        // Its dialogs: after the intro, before the naming and before the build button is shown.
        starting.dialogs = Dialogs("STARTING_TUTORIAL_WELCOME", "STARTING_TUTORIAL_NAME_CITY", "STARTING_TUTORIAL_BUILD");
        if (Resources.Load("Tutorial/TutorialPanel") == null)
            Resources.Add("Tutorial/TutorialPanel", TutorialPanelPrefab());
        new GameObject("Tutorial").AddComponent<Tutorial>().stages.Add(starting);
        GladiatorsCity(city, starting);
        // The infirmary's lesson: once an infirmary stands and a gladiator is wounded and idle, he is healed there.
        HealGladiatorTutorial heal = ScriptableObject.CreateInstance<HealGladiatorTutorial>();
        heal.dialogs = Dialogs("HEAL_GLADIATOR_TUTORIAL");
        UnityEngine.Object.FindObjectOfType<Tutorial>().stages.Add(heal);
        GoToMapLesson();
        HeroesLesson();
        HeroesAndLooksLessons();
        SculptorLessons();
        ItemLessons();
        PvpCity(city);
        CarnivalCity(city);
        SpinWheel();
    }

    static void Obstacle(string _name, Vector3 _position, ResourceTypes _costType, int _cost, ResourceTypes _resourceType, int _resource)
    {
        GameObject obstacle = new GameObject(_name) { tag = "CityObstacle" };
        obstacle.transform.position = _position;
        obstacle.AddComponent<BoxCollider>();
        CityObstacle city = obstacle.AddComponent<CityObstacle>();
        city.xSize = city.ySize = 1;
        city.cost = new GFFResourcesCollection { type = _costType, quantity = _cost };
        city.resource = new GFFResourcesCollection { type = _resourceType, quantity = _resource };
    }

    /// <summary>The city's builder: it walks (agent, animator) to a building being built, hammer in hand; its body takes a palette colour.</summary>
    static GameObject CityNPCPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("CityNPC");
        prefab.AddComponent<UnityEngine.AI.NavMeshAgent>();
        prefab.AddComponent<Animator>();
        prefab.AddComponent<FloorMarksAndShadows>();
        GameObject hammer = new GameObject("hammer");
        hammer.transform.SetParent(prefab.transform);
        SetField(prefab.AddComponent<CityNPC>(), "hammer", hammer);
        GameObject body = new GameObject("body");
        body.transform.SetParent(prefab.transform);
        body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material((Shader)null);
        return prefab;
    }

    /// <summary>The tutorial's dialog panel: a character's portrait and text, and its next button.</summary>
    static GameObject TutorialPanelPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("TutorialPanel");
        prefab.AddComponent<RectTransform>();
        TutorialPanel panel = prefab.AddComponent<TutorialPanel>();
        Art(panel);
        panel.characterImgs = new[] { Child<UnityEngine.UI.Image>(panel) };
        panel.characterText = new[] { Child<UnityEngine.UI.Text>(panel) };
        return prefab;
    }

    /// <summary>
    /// The build window's tabs (a button each, with its count of buildings to build) and the entry it lists a
    /// building with.
    /// </summary>
    static void ConstructionWindow(GFFBuildingsWindow _window)
    {
        _window.activeButton = null;
        FENLAREXConstructionInfo entry = EngineLoop.CreatePrefab("ConstructionInfo").AddComponent<FENLAREXConstructionInfo>();
        Art(entry);
        entry.buildButton.gameObject.AddComponent<RectTransform>();
        BuildingCategories[] categories = { BuildingCategories.NONE, BuildingCategories.GLADIATORS };
        _window.tabsCategories = System.Array.ConvertAll(categories, category => new GFFBuildingsWindow.BuildInfo { predeterminateBuild = entry, buildCategory = category });
        _window.buttons = System.Array.ConvertAll(categories, category =>
        {
            GameObject tab = new GameObject(category.ToString(), typeof(RectTransform));
            tab.transform.SetParent(_window.transform);
            tab.AddComponent<UnityEngine.UI.Image>();
            AvailableBuildingsIcon icon = Child<AvailableBuildingsIcon>(tab.transform);
            icon.category = category;
            Art(icon);
            return tab.AddComponent<RebornButton>();
        });
    }

    /// <summary>The HUD prefab: its four canvas layers (CanvasLayer's order) first, then its art, hidden until shown.</summary>
    static GameObject CityHudPrefab(LeagueEvent _league)
    {
        GameObject prefab = EngineLoop.CreatePrefab("CityHud");
        prefab.AddComponent<RectTransform>();
        foreach (string layer in new[] { "FLOATING_BACK", "FLOATING_FRONT", "WINDOWS", "CHAT" })
            Mark(prefab.transform, layer).gameObject.AddComponent<CanvasGroup>();
        prefab.AddComponent<Canvas>();
        ResourcesParticlesFeedback feedback = prefab.AddComponent<ResourcesParticlesFeedback>();
        CityHud hud = prefab.AddComponent<CityHud>();
        hud.leagueEvent = _league;
        Art(hud);
        hud.uiClan.bannerIcons = hud.uiClan.bannerPatterns = new Sprite[1];
        // The HUD of a visited city: the visited player's name, fame and level, the way back and the gladiators' button.
        SpectatorHud spectator = hud.spectatorHud.AddComponent<SpectatorHud>();
        spectator.isSpectatorHud = true;
        spectator.leagueEvent = _league;
        spectator.xpBar = Child<UnityEngine.UI.Image>(spectator).gameObject.AddComponent<RadialXpBar>();
        Art(spectator.xpBar);
        Art(spectator);
        hud.writeNameWindow.gameObject.AddComponent<CanvasGroup>();
        ConstructionWindow(hud.constructionWindow);
        HudBars(hud);
        ItemWindows(hud);
        // The particles that fly to each resource bar (the XP bar included) as resources and XP come.
        ParticleSystem particles = EngineLoop.CreatePrefab("ResourceParticles").AddComponent<ParticleSystem>();
        particles.gameObject.AddComponent<ParticleSystemRenderer>();
        GFFResourcesBar[] bars = prefab.GetComponentsInChildren<GFFResourcesBar>(true);
        feedback.particlesCollection = System.Array.ConvertAll(bars,
            bar => new ResourcesParticlesFeedback.ResourceParticlePair { type = bar is RadialXpBar ? ResourceTypes.XP : bar.type, bar = bar, particles = particles });
        for (int i = 4; i < prefab.transform.childCount; i++)
            prefab.transform.GetChild(i).gameObject.SetActive(false);
        CityWindows(hud);
        GladiatorWindows(hud);
        CustomizationWindows(hud);
        SculptorWindows(hud);
        EvolutionView(hud);
        FighterItems(hud);
        ShopHud(hud);
        SpinWindow(hud);
        PvpHud(hud);
        ClanWindows(hud);
        SeasonMerchantWindow(hud);
        // The HUD's own parts lie in the containers it shows and hides (a visited city's HUD hides both): the player's
        // buttons, info and menus in hud, the resource bars and the shop's button in resourcesHud.
        foreach (string part in new[] { "buildButton", "mapButton", "multiplayerButton", "clanWarsButton", "chatButton", "specialOfferButton", "starterPackButton",
            "hardCoinsSavingsButton", "activeBoostersComponent", "vipPlayer", "userName", "fame", "prestige", "prestigeParent", "xpBar", "divisionIcon", "Flag", "Notifications" })
            prefab.transform.Find(part).SetParent(hud.hud.transform);
        foreach (string part in new[] { "goldBar", "woodBar", "ironBar", "stoneBar", "hardBar", "addHardCoinsButton" })
            prefab.transform.Find(part).SetParent(hud.resourcesHud.transform);
        hud.hud.SetActive(true);
        hud.resourcesHud.SetActive(true);
        return prefab;
    }
}
