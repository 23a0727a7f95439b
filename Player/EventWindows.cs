using UnityEngine;

// The live event's objects: on the Splash scene's GameFSM, the live-event manager's configurator of an event's fixed
// matches; in the city HUD prefab, the event's info window with its parts. Art is blank.
public static partial class Scenes
{
    /// <summary>The live-event manager's configurator: its stages' presets and loot tables named by their Resources paths.</summary>
    static void LiveEventPrefabs(GameFSM _game)
    {
        LiveMatchesFixedConfigurator fixedMatches = ScriptableObject.CreateInstance<LiveMatchesFixedConfigurator>();
        fixedMatches.absoluteLootTablesFolder = fixedMatches.absoluteCombatresetsFolder = fixedMatches.absoluteTrapPresetsFolder = true;
        fixedMatches.absoluteFighterPresetsFolder = fixedMatches.absoluteSkinConfigsfolder = true;
        fixedMatches.m_defaultTable = Resources.Load<GameObject>("LootTables/Merchant/Weapons");
        _game.prefabs.liveEventManager.fixedMatchesConfigurator = fixedMatches;
        CarnivalPrefabs(_game);
        SpinTicket(_game);
        // The chests of an event's match, opened with keys (three, and three more for a video watched or hard coins).
        MultiChestsController chests = _game.prefabs.matchsFactory.gameObject.AddComponent<MultiChestsController>();
        chests.initialKeys = 3;
        chests.buyKeysHardCoinCost = new[] { 10, 20, 40 };
        // Past the match's own rewards, a chest's reward is drawn by its rarity's weight at the key's turn: all alike.
        chests.rewardsRarityWeights = ScriptableObject.CreateInstance<RewardsRarityWeightsSO>();
        chests.rewardsRarityWeights.rarityAndKeys = System.Array.ConvertAll(new[] { Rarity.R1, Rarity.R2, Rarity.R3, Rarity.R4, Rarity.R5 },
            rarity => new RewardsRarityWeightsSO.RarityAndKeys { rarity = rarity, usedKeys = new[] { 1f, 1f, 1f, 1f, 1f, 1f } });
        _game.prefabs.matchsFactory.multiChestController = chests;
        // The gifts' kinds: a resource's gift is its reward asset, named as the gift is.
        if (_game.prefabs.giftManager.giftTypes == null || _game.prefabs.giftManager.giftTypes.Length == 0)
            _game.prefabs.giftManager.giftTypes = new[] { new GiftManager.GiftType { id = "ResourceGift", resourcesFolder = "" } };
    }

    /// <summary>
    /// The map's place on the first path where the live event's mission turns up, and the mission's building (the
    /// default one, a prefab the map loads by name).
    /// </summary>
    static void MapEvents(MapManager _map)
    {
        MissionPath first = _map.paths[0];
        RandomMapMission place = Mark(Mark(Mark(first.missionsParent.parent, "Events"), "Points"), "EventPoint").gameObject.AddComponent<RandomMapMission>();
        place.transform.position = first.campaignMissions[0].transform.position + new Vector3(-2f, 0f, -3f);
        place.missionLevel = "Battle_Arena_Coliseum";
        first.singlePlayerEvents = new[] { place };
        if (Resources.Load("DefaultSinglePlayerEventWorldMapBuilding") != null)
            return;
        SinglePlayerEventMissionButton building = MapButton<SinglePlayerEventMissionButton>("DefaultSinglePlayerEventWorldMapBuilding");
        // No chest stands on the default building.
        Object.DestroyImmediate(building.chest.gameObject);
        building.chest = null;
        // The particles it leaves when its claimed event goes: blank.
        building.removeSinglePlayerParticles = EngineLoop.CreatePrefab("removeSinglePlayerParticles").AddComponent<ParticleSystem>().gameObject;
        Resources.Add("DefaultSinglePlayerEventWorldMapBuilding", building.gameObject);
    }

    /// <summary>The arena's places where an event's match drops its chests: two rows of three behind the chest's place.</summary>
    static void ArenaMultiChests(Transform _scene, CombatDebugCamera _camera)
    {
        // Beside the arena, where no fighter stands between the camera and the chests.
        _camera.showingChestState.multiChestsCameraPositionAnchorTag = Anchor(_scene, "MultiChestsCameraPosition", new Vector3(30f, 5f, -9f));
        _camera.showingChestState.multiChestsCameraLookAtAnchorTag = Anchor(_scene, "MultiChestsCameraLookAt", new Vector3(30f, 0f, -3f));
        // The camera's view over them: its field of view, as the arena's.
        _camera.showingChestState.fovForMultiChests = 60f;
        MultiChestsAnchors anchors = Root(_scene, "MultiChestsAnchors").AddComponent<MultiChestsAnchors>();
        anchors.rows = new MultiChestsAnchors.Row[2];
        for (int row = 0; row < 2; row++)
        {
            anchors.rows[row] = new MultiChestsAnchors.Row { columns = new Transform[3] };
            for (int i = 0; i < 3; i++)
                (anchors.rows[row].columns[i] = Mark(anchors, "chest" + (row * 3 + i + 1))).position = new Vector3(28f + i * 2f, 0f, -3f - row * 2f);
        }
    }

    /// <summary>The map HUD's event window with lives: its fight's and continue's pay buttons, as the mission window's.</summary>
    static void EventWindows(MapHud _hud)
    {
        MissionCostButton(_hud.singlePlayerEventWithLivesWindow.m_combatButton);
        MissionCostButton(_hud.singlePlayerEventWithLivesWindow.m_continueButton);
        // Its lives' marks: five, each with its tick for a life spent (an event shows as many as it gives).
        SinglePlayerEventLivesModule lives = _hud.singlePlayerEventWithLivesWindow.m_livesModule;
        lives.m_templates = new SinglePlayerEventLives[5];
        for (int i = 0; i < lives.m_templates.Length; i++)
            lives.m_templates[i] = Part<SinglePlayerEventLives>(lives, "life" + (i + 1));
    }

    /// <summary>The city HUD's live-event parts: the event's info window, its timers and its special offer's button.</summary>
    static void EventHud(CityHud _hud)
    {
        ArtDeep(_hud.singlePlayerEventInfoWindow, 3);
        // Active in the prefab: the copy wakes (and hides itself) as the HUD makes it, ready to open.
        _hud.singlePlayerEventInfoWindow.gameObject.SetActive(true);
    }
}
