using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The map's chests: a mission's chest beside the path's second mission (its gold, opened once the mission is
    /// played, shown in the rewards window) and a place on the path where a chest of hard coins turns up, its reward
    /// drawn from the chests' loot table; both the chests' prefab, touched to open.
    /// </summary>
    static void MapChests(MapManager _map)
    {
        MapManager.MapManagerGenerateAndUnlockPathsState paths = _map.generateAndUnlockPathsState;
        // The hard coins' chest opens as it is touched; the mission's chest is opened by its script.
        paths.chestPrefab = ChestCopy("MapChest", true, true).gameObject;
        paths.missionChestPrefab = ChestCopy("MissionChest", false, true);
        MissionPath first = _map.paths[0];
        MissionChestInMap missionChest = Mark(first.missionsParent.parent, "MissionChest").gameObject.AddComponent<MissionChestInMap>();
        // Beside and behind its mission, seen by the map's camera apart from it.
        missionChest.transform.position = first.campaignMissions[1].transform.position + new Vector3(2f, 0f, 3f);
        missionChest.mapMission = first.campaignMissions[1];
        missionChest.fixedRewards = new[] { new RewardCollection(Resources.Load<RewardSO>("Gold Reward")) { quantity = 50 } };
        missionChest.randomRewards = new RandomReward[0];
        first.missionChests = new[] { missionChest };

        paths.hoursToRespawnChests = 1;
        // (The chest's id names the path its place is under: the place's parent's parent's parent.)
        Transform spawn = Mark(Mark(Mark(first.missionsParent.parent, "Chests"), "Points"), "ChestPoint");
        spawn.position = first.campaignMissions[0].transform.position + new Vector3(2f, 0f, 3f);
        first.chestSpawnPoints = new[] { spawn };
        if (Resources.Load("LootTables/Fixed/FixedLootTable_Chests") == null)
            LootTable<StaticLootTable>("LootTables/Fixed/FixedLootTable_Chests", "HardCoins").itemList[0].gameObject
                .AddComponent<RewardCollectionMonobehavior>().reward = new RewardCollection(Resources.Load<RewardSO>("Hard Reward")) { quantity = 5 };
    }

    /// <summary>
    /// The map HUD's rewards window lists a chest's rewards in the chests' rewards window, which it makes as it wakes;
    /// the HUD's resource bars are of their resources, and gains fly to them.
    /// </summary>
    static void MapRewards(MapHud _hud)
    {
        Unset(_hud.worldMapRewardsWindow, "chestRewardsWindowInstance");
        Unset(_hud.worldMapRewardsWindow, "chestRewardsWindowPrefab");
        _hud.worldMapRewardsWindow.chestRewardsWindowPrefab = ChestRewardsWindowPrefab();
        HudBars(_hud);
        ResourcesParticlesFeedback feedback = _hud.gameObject.AddComponent<ResourcesParticlesFeedback>();
        Art(feedback);
        ParticleSystem flying = EngineLoop.CreatePrefab("ResourceParticles").AddComponent<ParticleSystem>();
        flying.gameObject.AddComponent<ParticleSystemRenderer>();
        feedback.particlesCollection = System.Array.ConvertAll(_hud.GetComponentsInChildren<GFFResourcesBar>(true),
            bar => new ResourcesParticlesFeedback.ResourceParticlePair { type = bar is RadialXpBar ? ResourceTypes.XP : bar.type, bar = bar, particles = flying });
    }
}
