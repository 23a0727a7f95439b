using System.Linq;
using UnityEngine;

// The clan wars' objects, as the Splash scene's manager prefab and the ClanWarsMap scene hold them: the manager's
// graph of capture points (src/Resources/ClanWars/DEFAULT_GRAPH) and its settings; the map's camera, its capture
// points' visuals and paths, and its HUD with the capture point's, info and ranking windows. Art is blank.
public static partial class Scenes
{
    /// <summary>The clan wars manager prefab: its graph, the war's length and the attack's difficulty steps.</summary>
    static void ClanWarsPrefab(GameFSM _game)
    {
        ClanWarsManager wars = _game.prefabs.clanWarsManager;
        wars.availableGraphs = new[] { Resources.Load<ClanWarsGraph>("ClanWars/DEFAULT_GRAPH") };
        wars.clanWarDurationInHours = wars.clanWarDurationInHoursDeveloper = 24f;
        wars.clanWarPreviewDurationInHours = wars.clanWarPreviewDurationInHoursDeveloper = 2f;
        wars.capturePointsScoreSampleTime = 3600f;
        wars.defaultDeadZone = 10;
        wars.defaultScoreClamp = 50;
        wars.maxNormalDifficulty = 0.34f;
        wars.maxHardDifficulty = 0.67f;
        wars.maxNumberOfOrders = 3;
        wars.ordersCooldownInMinutes = 60;
        // The attack's opponent is searched by the component beside it.
        wars.gameObject.AddComponent<ClanWarEnemyMatchmaking>();
    }

    /// <summary>
    /// The ClanWarsMap scene: its camera, the map with a visual a capture point of the graph (a 3D button the touches
    /// hit, its flags) and the paths between neighbours, and the HUD with its two canvases (HUD, WINDOWS) and the
    /// prefabs it makes its windows from.
    /// </summary>
    static void ClanWarsMap()
    {
        CameraPan(MapCamera().GetComponent<RTSCamera>());

        GameObject root = new GameObject("ClanWarsScene");
        root.SetActive(false);
        ClanWarsScene scene = root.AddComponent<ClanWarsScene>();
        scene.screenResolutionChanger = EngineLoop.CreatePrefab("screenResolutionChanger").AddComponent<ScreenResolutionChanger>();
        scene.screenResolutionChanger.gameObject.AddComponent<Camera>();
        scene.screenResolutionChanger.renderMaterial = new Material((Shader)null);
        GameObject mapObject = Mark(root.transform, "ClanWarsMap").gameObject;
        ClanWarsCombatHeat heat = mapObject.AddComponent<ClanWarsCombatHeat>();
        Art(heat);
        ClanWarsMap map = mapObject.AddComponent<ClanWarsMap>();
        Art(map);
        scene.clanWarsMap = map;
        // A visual a capture point of the graph, in a row, each a 3D button; a path between each pair of neighbours.
        ClanWarsCapturePoint[] points = Resources.Load<ClanWarsGraph>("ClanWars/DEFAULT_GRAPH").clanWarsCapturePoints;
        ClanWarsCapturePointVisual[] visuals = new ClanWarsCapturePointVisual[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            GameObject point = Mark(mapObject.transform, "CapturePoint " + i).gameObject;
            point.transform.position = new Vector3(i * 4f, 0f, 0f);
            point.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
            visuals[i] = point.AddComponent<ClanWarsCapturePointVisual>();
            visuals[i].btn = point.AddComponent<RebornButton>();
            visuals[i].map = map;
            Art(visuals[i]);
            visuals[i].activeModel.canBeAttacked.AddComponent<SpriteRenderer>();
        }
        var paths = new System.Collections.Generic.List<ClanWarsCapturePointPath>();
        for (int i = 0; i < points.Length; i++)
            foreach (int neighbour in points[i].neighbours)
                if (neighbour > i)
                {
                    ClanWarsCapturePointPath path = Mark(mapObject.transform, "Path " + i + "-" + neighbour).gameObject.AddComponent<ClanWarsCapturePointPath>();
                    path.pointA = visuals[i];
                    path.pointB = visuals[neighbour];
                    Art(path);
                    paths.Add(path);
                }
        foreach (ClanWarsCapturePointVisual visual in visuals)
            visual.paths = paths.Where(path => path.pointA == visual || path.pointB == visual).ToArray();
        map.visualCapturePoints = visuals;
        map.paths = paths.ToArray();

        GameObject canvas = new GameObject("ClanWarsHud", typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        // The error messages show on it.
        canvas.tag = "HudCamera";
        Mark(canvas.transform, "HUD");
        Mark(canvas.transform, "WINDOWS");
        ClanWarsHud hud = canvas.AddComponent<ClanWarsHud>();
        hud.capturePointWindow = Prefab<ClanWarsCapturePointWindows>("capturePointWindow");
        // Its buttons are tinted as they can be used.
        foreach (RebornButton button in new[] { hud.capturePointWindow.playButton, hud.capturePointWindow.giveOrdersButton })
            button.gameObject.AddComponent<UnityEngine.UI.Image>();
        hud.clanWarsInfoWindow = Bare<ClanWarsInfoWindow>("clanWarsInfoWindow");
        ClanWarsInfoWindowArt(hud.clanWarsInfoWindow);
        hud.clanWarRanking = Prefab<ClanWarsRankingWindow>("clanWarRanking");
        // The clan's windows, which the map's HUD makes and keeps closed.
        hud.uiClan = Bare<UIClan>("uiClan");
        Art(hud.uiClan);
        UIClanArt(hud.uiClan);
        hud.uiClanChat = Bare<UIClanChat>("uiClanChat");
        Art(hud.uiClanChat, 1);
        ChatArt(hud.uiClanChat);
        // Hidden until the chat opens, as the city HUD's: a copy that wakes and is closed before it starts has no list to clear when destroyed.
        hud.uiClanChat.gameObject.SetActive(false);
        hud.clanWarEnded = Prefab<YesNoWindow>("clanWarEnded");
        hud.clanWindow = Bare<ClanWindow>("clanWindow");
        Art(hud.clanWindow, 1);
        Art(hud);
        // The banners in the capture point's window, the ranking and the HUD draw with the banner material.
        ClanBannerArt(hud.capturePointWindow);
        ClanBannerArt(hud.clanWarRanking);
        ClanBannerArt(hud);
        UI(canvas.transform);
        root.SetActive(true);
        canvas.SetActive(true);
    }

    /// <summary>A prefab asset (a UI object) holding a new T, its art set by the caller.</summary>
    static T Bare<T>(string _name) where T : Component
    {
        GameObject prefab = EngineLoop.CreatePrefab(_name);
        prefab.AddComponent<RectTransform>();
        return prefab.AddComponent<T>();
    }
}
