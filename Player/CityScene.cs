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
            Resources.Add("CityHud", CityHudPrefab(league));

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        RectCameraBounds bounds = camera.AddComponent<RectCameraBounds>();
        bounds.referencePosition = new Vector3(20f, 0f, 20f);
        bounds.width = bounds.height = 40f;
        camera.AddComponent<RTSCamera>();
        camera.AddComponent<CameraBehaviour>();

        GFFGridManager grid = new GameObject("Grid").AddComponent<GFFGridManager>();
        grid.squareSize = 1f;
        grid.bounds = new Bounds(bounds.referencePosition, new Vector3(40f, 0f, 40f));

        GameObject root = new GameObject("CityManager");
        root.SetActive(false);
        CityManager city = root.AddComponent<CityManager>();
        city.screenResolutionChanger = EngineLoop.CreatePrefab("ScreenResolutionChanger").AddComponent<ScreenResolutionChanger>();
        city.screenResolutionChanger.gameObject.AddComponent<Camera>();
        city.screenResolutionChanger.renderMaterial = new Material((Shader)null);
        city.movingBuildingArrows = EngineLoop.CreatePrefab("MovingBuildingArrows").AddComponent<MovingBuildingArrows>();
        city.movingBuildingArrows.arrows = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            city.movingBuildingArrows.arrows[i] = new GameObject("arrow").transform;
            city.movingBuildingArrows.arrows[i].SetParent(city.movingBuildingArrows.transform);
        }
        city.movingBuildingGrid = EngineLoop.CreatePrefab("MovingBuildingGrid").AddComponent<MovingBuildingGrid>();
        city.movingStatueGrid = EngineLoop.CreatePrefab("MovingStatueGrid").AddComponent<MovingBuildingGrid>();
        city.gridProjector = new GameObject("GridProjector").AddComponent<Projector>();
        city.capturePrefab = EngineLoop.CreatePrefab("ClanBannerCapture");
        Art(city.capturePrefab.AddComponent<ClanBannerCapture>());
        city.headQuarter = Resources.Load<Building>("Buildings/Logic/Headquarters");
        city.updateSignboard = EngineLoop.CreatePrefab("UpdateSignboard");
        root.SetActive(true);

        GameObject npcs = new GameObject("CityNPCsManager");
        npcs.AddComponent<Gamelogic.Colors.PaletteGenerator>();
        npcs.AddComponent<CityNPCsManager>();
        new GameObject("CityHudFactory").AddComponent<CityHudFactory>();

        // The city's tutorial: its first stage gives a new city its first buildings and has the residence built.
        StartingTutorial starting = ScriptableObject.CreateInstance<StartingTutorial>();
        starting.startingBuildings = new[] { new StartingTutorial.BuildingPosition { building = city.headQuarter, position = bounds.referencePosition } };
        starting.startingResources = new[] { new GFFResourcesCollection { type = ResourceTypes.GOLD, quantity = 300 }, new GFFResourcesCollection { type = ResourceTypes.WOOD, quantity = 200 } };
        starting.buildingToBuild = Resources.Load<Building>("Buildings/Logic/GladiatorResidence");
        starting.introPrefab = EngineLoop.CreatePrefab("CityIntro").AddComponent<CityIntro>();
        starting.introPrefab.cameraPathAnimator = starting.introPrefab.gameObject.AddComponent<CameraPathAnimator>();
        new GameObject("Tutorial").AddComponent<Tutorial>().stages.Add(starting);
    }

    /// <summary>The HUD prefab: its four canvas layers (CanvasLayer's order) first, then its art, hidden until shown.</summary>
    static GameObject CityHudPrefab(LeagueEvent _league)
    {
        GameObject prefab = EngineLoop.CreatePrefab("CityHud");
        foreach (string layer in new[] { "FLOATING_BACK", "FLOATING_FRONT", "WINDOWS", "CHAT" })
        {
            GameObject child = new GameObject(layer);
            child.AddComponent<CanvasGroup>();
            child.transform.SetParent(prefab.transform);
        }
        prefab.AddComponent<Canvas>();
        ResourcesParticlesFeedback feedback = prefab.AddComponent<ResourcesParticlesFeedback>();
        CityHud hud = prefab.AddComponent<CityHud>();
        hud.leagueEvent = _league;
        Art(hud);
        hud.progressBarPrefab.gameObject.AddComponent<RectTransform>();
        // The particles that fly to each resource bar (the XP bar included) as resources and XP come.
        ParticleSystem particles = EngineLoop.CreatePrefab("ResourceParticles").AddComponent<ParticleSystem>();
        particles.gameObject.AddComponent<ParticleSystemRenderer>();
        GFFResourcesBar[] bars = prefab.GetComponentsInChildren<GFFResourcesBar>(true);
        foreach (GFFResourcesBar bar in bars)
            bar.gameObject.AddComponent<RectTransform>();
        feedback.particlesCollection = System.Array.ConvertAll(bars,
            bar => new ResourcesParticlesFeedback.ResourceParticlePair { type = bar is RadialXpBar ? ResourceTypes.XP : bar.type, bar = bar, particles = particles });
        for (int i = 4; i < prefab.transform.childCount; i++)
            prefab.transform.GetChild(i).gameObject.SetActive(false);
        return prefab;
    }
}
