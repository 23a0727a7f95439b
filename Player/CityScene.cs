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
        city.headQuarter = EngineLoop.CreatePrefab("Headquarter").AddComponent<Building>();
        root.SetActive(true);

        GameObject npcs = new GameObject("CityNPCsManager");
        npcs.AddComponent<Gamelogic.Colors.PaletteGenerator>();
        npcs.AddComponent<CityNPCsManager>();
        new GameObject("CityHudFactory").AddComponent<CityHudFactory>();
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
        prefab.AddComponent<ResourcesParticlesFeedback>();
        CityHud hud = prefab.AddComponent<CityHud>();
        hud.leagueEvent = _league;
        Art(hud);
        for (int i = 4; i < prefab.transform.childCount; i++)
            prefab.transform.GetChild(i).gameObject.SetActive(false);
        return prefab;
    }
}
