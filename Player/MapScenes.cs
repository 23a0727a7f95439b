using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The world map's root objects: its camera, its HUD and the MapManager with the campaign's paths, each path's
// missions pointing at the campaign matches shipped under Resources (Matches/CampaignMatches).
public static partial class Scenes
{
    static readonly int[] PathMissions = { 3, 3 };

    static partial void Map(string _scene)
    {
        if (_scene != "WorldMap")
            return;

        RectCameraBounds bounds = MapCamera();
        RTSCamera rts = bounds.GetComponent<RTSCamera>();
        // The map's ground under its bounds (on the Floor layer), which a drag on it pans the camera over.
        GameObject floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("Floor") };
        BoxCollider ground = floor.AddComponent<BoxCollider>();
        ground.center = bounds.referencePosition + Vector3.down * 0.5f;
        ground.size = new Vector3(bounds.width, 1f, bounds.height);
        SetField(rts, "layerMask", (LayerMask)(1 << floor.layer));
        CameraPan(rts);

        // The HUD's canvas, where the error messages show: the root the HUD keeps across scenes and hides outside the map.
        GameObject canvas = new GameObject("MapCanvas");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        canvas.tag = "HudCamera";
        GameObject hud = Mark(canvas.transform, "MapHud").gameObject;
        // The HUD's own canvas, which its lessons' arrows and floating labels take.
        hud.AddComponent<Canvas>();
        MapHud mapHud = hud.AddComponent<MapHud>();
        foreach (string layer in Enum.GetNames(typeof(ResourceHud.CanvasLayer)))
            Mark(hud.transform, layer);
        // The windows and templates the HUD makes its copies from are prefabs; the rest is the HUD's own art.
        mapHud.bossMapDialogPrefab = Prefab<BossDialog>("bossMapDialogPrefab");
        Art(mapHud.bossMapDialogPrefab.gameObject.AddComponent<CombatDialogContainer>());
        mapHud.buyHardWindow = Prefab<GFFBuyHardWindow>("buyHardWindow");
        CampaignMissionWindow missionWindow = Prefab<CampaignMissionWindow>("campaignMissionWindow");
        mapHud.campaignMissionWindow = missionWindow;
        // The mission window's lists: its cost's icon (in a box), its three stars and flags, a button a difficulty; no
        // difficulty is selected yet.
        MissionCostButton(missionWindow.costButton);
        missionWindow.stars = new[] { Part<Image>(missionWindow, "star"), Part<Image>(missionWindow, "star"), Part<Image>(missionWindow, "star") };
        missionWindow.flags = new Sprite[3];
        missionWindow.selectedDifficulty = MatchDifficulties.NONE;
        MatchDifficulties[] difficulties = { MatchDifficulties.NORMAL, MatchDifficulties.HARD, MatchDifficulties.EPIC };
        missionWindow.difficultyButtons = Array.ConvertAll(difficulties, difficulty => Part<MissionWindowDifficulty>(missionWindow, difficulty.ToString()));
        for (int d = 0; d < difficulties.Length; d++)
            missionWindow.difficultyButtons[d].difficulty = difficulties[d];
        mapHud.randomMissionWindow = ChallengeWindow();
        mapHud.hardCoinsSavingsWindow = Prefab<HardCoinsSavingsWindow>("hardCoinsSavingsWindow");
        mapHud.singlePlayerEventWindow = Prefab<SinglePlayerEventWindow>("singlePlayerEventWindow");
        mapHud.singlePlayerEventWithLivesWindow = Prefab<SinglePlayerEventWithLivesWindow>("singlePlayerEventWithLivesWindow");
        // The button the window is opened for is no art of it.
        UnityEngine.Object.DestroyImmediate(mapHud.singlePlayerEventWithLivesWindow.m_singlePlayerEventMissionButton.gameObject);
        // The rewards' scroll: a template for each stage with a special reward, as many as an event's chain shows.
        SinglePlayerEventRewardsScrollModule eventRewards = mapHud.singlePlayerEventWithLivesWindow.m_rewards;
        eventRewards.templates = new SinglePlayerEventRewardsByCombat[3];
        for (int t = 0; t < eventRewards.templates.Length; t++)
        {
            // Its rewards' tiles have their texts and images.
            eventRewards.templates[t] = Mark(eventRewards, "template").gameObject.AddComponent<SinglePlayerEventRewardsByCombat>();
            Art(eventRewards.templates[t], 3);
        }
        EventWindows(mapHud);
        mapHud.stageInfoWindow = Prefab<StageInfoWindow>("stageInfoWindow");
        // A stage's info window (the chain's stage buttons open it) has its back button and no combat button: the event's window fights.
        UnityEngine.Object.DestroyImmediate(mapHud.stageInfoWindow.combatButton.gameObject);
        mapHud.uiClanChat = Prefab<UIClanChat>("uiClanChat");
        mapHud.worldMapRewardsWindow = Prefab<WorldMapRewardsWindow>("worldMapRewardsWindow");
        mapHud.yesONoWindow = Prefab<YesNoWindow>("yesONoWindow");
        foreach (string field in new[] { "achievementUnlockedPrefab", "floatingTextPrefab" })
        {
            FieldInfo prefab = typeof(ResourceHud).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            prefab.SetValue(mapHud, Prefab(field, prefab.FieldType));
            UI((Component)prefab.GetValue(mapHud));
        }
        mapHud.xpBar = Child<Image>(mapHud).gameObject.AddComponent<RadialXpBar>();
        Art(mapHud.xpBar);
        mapHud.leagueEvent = ScriptableObject.CreateInstance<LeagueEvent>();
        mapHud.leagueEvent.divisions = new[] { new LeagueEvent.DivisionInfo() };
        Art(mapHud);
        MapRewards(mapHud);
        ChallengesProgress(mapHud);
        // The HUD's and its windows' objects are UI objects.
        UI(canvas.transform);
        foreach (Component window in new Component[] { mapHud.campaignMissionWindow, mapHud.randomMissionWindow, mapHud.stageInfoWindow, mapHud.worldMapRewardsWindow, mapHud.yesONoWindow })
            UI(window);
        canvas.SetActive(true);

        // The map's lesson for a new player: its first mission, tapped and paid.
        Tutorial lessons = new GameObject("Tutorial").AddComponent<Tutorial>();
        MissionOneTutorial missionOne = ScriptableObject.CreateInstance<MissionOneTutorial>();
        missionOne.dialogs = Dialogs("MISSION_ONE_TUTORIAL");
        lessons.stages.Add(missionOne);
        // Once the first path's last mission is won and the next path still locked, the caravan is shown.
        CaravanTutorial caravan = ScriptableObject.CreateInstance<CaravanTutorial>();
        caravan.dialogs = Dialogs("CARAVAN_TUTORIAL");
        lessons.stages.Add(caravan);
        ChallengeLessons(lessons);

        GameObject root = new GameObject("MapManager");
        root.SetActive(false);
        MapManager map = root.AddComponent<MapManager>();
        map.tutorial = lessons;
        map.screenResolutionChanger = EngineLoop.CreatePrefab("screenResolutionChanger").AddComponent<ScreenResolutionChanger>();
        map.screenResolutionChanger.gameObject.AddComponent<Camera>();
        map.screenResolutionChanger.renderMaterial = new Material((Shader)null);
        map.idleState.initialState = true;
        // Normal challenges at a time by the paths played (one on the first path alone).
        map.randomMissionCount = new[] { 1, 1, 2, 3 };
        map.hoursToGenerateRandomMissions = 1;
        map.normalChallengesToUnlockHard = 5;
        map.hardChallengesToUnlockEpic = 3;
        map.generateNormalChallenges.challengeDificulty = MatchDifficulties.NORMAL;
        map.generateHardChallenges.challengeDificulty = MatchDifficulties.HARD;
        map.generateEpicChallenges.challengeDificulty = MatchDifficulties.EPIC;
        MapManager.MapManagerGenerateAndUnlockPathsState paths = map.generateAndUnlockPathsState;
        paths.caravan = EngineLoop.CreatePrefab("Caravan").AddComponent<Caravan>();
        paths.caravan.travelDistanceLevels = new[] { 1 };
        // The map's 3D buttons: a RebornButton with the script that sets it up.
        paths.campaignMissionPrefab = MapButton<CampaignMissionButton>("campaignMissionPrefab");
        paths.caravanUpgradePrefab = MapButton<CaravanUpgradeButton>("caravanUpgradePrefab");
        paths.chestCount = new[] { 1 };

        map.paths = new MissionPath[PathMissions.Length];
        for (int p = 0; p < PathMissions.Length; p++)
        {
            MissionPath path = map.paths[p] = new MissionPath { id = "Path " + p, availableAtCaravanDistance = p };
            Transform pathRoot = Mark(root.transform, path.id);
            path.missionsParent = Mark(pathRoot, "Missions");
            path.cloudsParent = Mark(pathRoot, "Clouds");
            path.caravanTransform = Mark(pathRoot, "Caravan");
            path.caravanTransform.position = new Vector3(-4f, 0f, p * 6f);
            path.otherMissions = new MapMission[0];
            path.chestSpawnPoints = new Transform[0];
            path.missionChests = new MissionChestInMap[0];
            path.randomMissions = new RandomMapMission[0];
            path.singlePlayerEvents = new RandomMapMission[0];
            path.campaignMissions = new CampaignMapMission[PathMissions[p]];
            for (int m = 0; m < PathMissions[p]; m++)
            {
                string name = string.Format("CampaignMatch_0_{0}-{1}", p, m);
                CampaignMapMission mission = path.campaignMissions[m] = Mark(path.missionsParent, name).gameObject.AddComponent<CampaignMapMission>();
                // A path's missions in a row, the paths one behind the other.
                mission.transform.position = new Vector3(m * 4f, 0f, p * 6f);
                // The match asset the combat loads again; its combat mode and enemies are assets its JSON can't name
                // (the first mission's are the first combat's).
                string folder = "Matches/CampaignMatches/" + name + "/";
                CampaignMatch match = (CampaignMatch)Resources.Load<BaseMatch>(folder + name);
                if (match.combatModeSO == null)
                    match.combatModeSO = DefaultMode(folder + "Enemies");
                mission.mission = match;
            }
        }
        // The first path's last mission is a boss's: he stands beside it and speaks as the map first shows him.
        MapBossInfo boss = map.paths[0].campaignMissions[2].gameObject.AddComponent<MapBossInfo>();
        boss.bossAnchor = Mark(boss.transform, "BossAnchor");
        boss.bossAnchor.position = boss.transform.position + new Vector3(0f, 0f, 2f);
        boss.bossDialogKey = "BOSS_DIALOG_GANNICUS";
        // His match opens with him: the intro prefab the match asset holds.
        ((CampaignMatch)boss.GetComponent<CampaignMapMission>().mission).intro = BossIntro("BOSS_INTRO_GANNICUS");
        map.showBossState.cameraTravelingTime = 2f;
        MapChests(map);
        MapChallenges(map);
        MapEvents(map);
        root.SetActive(true);
    }

    /// <summary>The map's camera (the world map's and the clan wars map's), above its ground's near edge, and its bounds.</summary>
    static RectCameraBounds MapCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Above the map's near edge, looking down over its paths.
        camera.transform.SetPositionAndRotation(new Vector3(4f, 18f, -8f), Quaternion.Euler(55f, 0f, 0f));
        camera.AddComponent<Camera>();
        RTSCamera rts = camera.AddComponent<RTSCamera>();
        // How near and far the camera stands from the point it looks at, as the map's trips to a place choose between them.
        SetField(rts, "minZoom", 10f);
        SetField(rts, "maxZoom", 30f);
        // The ground it may stand over: the camera works only within its bounds.
        RectCameraBounds bounds = camera.AddComponent<RectCameraBounds>();
        bounds.referencePosition = new Vector3(4f, 0f, -2f);
        bounds.width = bounds.height = 40f;
        camera.AddComponent<CameraBehaviour>();
        return bounds;
    }

    /// <summary>
    /// A HUD prefab under the root the game keeps across scenes (DontDestroyOnLoad of the HUD's root) and hides
    /// outside its scene; the HUD shows its own object when a scene starts, so it must not stand at the root. The
    /// city HUD's map button stands: the city's lessons hide it until they lead to the map (StatueTutorial, GoToMapTutorial).
    /// </summary>
    static GameObject HudRoot(GameObject _hud)
    {
        _hud.GetComponent<CityHud>().mapButton.gameObject.SetActive(true);
        GameObject root = EngineLoop.CreatePrefab(_hud.name);
        _hud.name = "Hud";
        _hud.transform.SetParent(root.transform);
        return root;
    }

    /// <summary>The city's lesson after the first gladiator is hired: the map button.</summary>
    static void GoToMapLesson()
    {
        GoToMapTutorial lesson = ScriptableObject.CreateInstance<GoToMapTutorial>();
        lesson.dialogs = Dialogs("GO_TO_MAP_TUTORIAL");
        UnityEngine.Object.FindObjectOfType<Tutorial>().stages.Add(lesson);
    }

    /// <summary>A 3D button of the map: a RebornButton the map camera's touches hit, with the script that sets it up and its art.</summary>
    static T MapButton<T>(string _name) where T : Component
    {
        RebornButton button = EngineLoop.CreatePrefab(_name).AddComponent<RebornButton>();
        button.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        // It faces the camera.
        button.gameObject.AddComponent<Billboard>();
        T script = button.gameObject.AddComponent<T>();
        // The script's button is the one it stands on.
        foreach (FieldInfo field in typeof(T).GetFields().Where(field => field.FieldType == typeof(RebornButton)))
            field.SetValue(script, button);
        Art(button);
        Art(script);
        return script;
    }

    /// <summary>A prefab asset holding a new _type and its art.</summary>
    static Component Prefab(string _name, Type _type)
    {
        // A UI object from the start: its art's transforms are rects as they are made (a transform made a rect later is
        // another object, and a reference to it is lost).
        GameObject root = EngineLoop.CreatePrefab(_name);
        root.AddComponent<RectTransform>();
        Component prefab = root.AddComponent(_type);
        Art(prefab, 4);
        // A window makes its background copy when it wakes.
        if (prefab is GFFWindow window)
            window.instancedBackground = null;
        return prefab;
    }

    /// <summary>A child of _parent holding a new T and its art.</summary>
    static T Part<T>(Component _parent, string _name) where T : Component
    {
        T part = Mark(_parent, _name).gameObject.AddComponent<T>();
        if (part is MonoBehaviour)
            Art(part);
        return part;
    }

    static T Prefab<T>(string _name) where T : Component
    {
        return (T)Prefab(_name, typeof(T));
    }
}
