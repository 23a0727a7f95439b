using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The map's random challenges: the places on the first path where they turn up (an arena's challenge from the
    /// challenges' collection), its 3D button, and the rewards a challenge gives by loot level with its token.
    /// </summary>
    static void MapChallenges(MapManager _map)
    {
        MissionPath first = _map.paths[0];
        // (A challenge is saved under the path its place is under: the place's parent's parent's parent.)
        // A place beside each of its missions (named apart: a saved challenge finds its place by name), so a hard or epic
        // challenge finds one free while the won challenge still holds its own.
        Transform points = Mark(Mark(first.missionsParent.parent, "Challenges"), "Points");
        first.randomMissions = new RandomMapMission[first.campaignMissions.Length];
        for (int m = 0; m < first.randomMissions.Length; m++)
        {
            RandomMapMission place = first.randomMissions[m] = Mark(points, m == 0 ? "ChallengePoint" : "ChallengePoint (" + m + ")").gameObject.AddComponent<RandomMapMission>();
            place.transform.position = first.campaignMissions[m].transform.position + new Vector3(2f, 0f, -3f);
            place.missionLevel = "Battle_Arena_Coliseum";
        }
        RandomMatchesCollection[] collections = { Resources.Load<RandomMatchesCollection>("Matches/RandomMatches/Collection") };
        RandomMissionButton button = MapButton<RandomMissionButton>("challengeVisualPrefab");
        foreach (MapManagerGenerateChallengeState state in new[] { _map.generateNormalChallenges, _map.generateHardChallenges, _map.generateEpicChallenges })
        {
            state.possibleMatchesCollection = collections;
            state.challengeVisualPrefab = button;
        }
        // A won challenge goes from the map in a burst.
        MapManager.MapManagerConsumeLastChallengeState consume = _map.consumeLastChallengeState;
        consume.removeNormalChallengeParticles = consume.removeHardChallengeParticles = consume.removeEpicChallengeParticles =
            EngineLoop.CreatePrefab("removeChallengeParticles").AddComponent<ParticleSystem>().gameObject;
        MatchsFactory matches = GameFSM.Instance.prefabs.matchsFactory;
        matches.rewardsAndCostsforRandomMissions = Resources.Load<RewardsAndCostsForRandomMissions>("Matches/RandomMatches/RewardsAndCosts");
        matches.tokenRewardForNormalRandoMatches = new RewardCollection(Resources.Load<RewardSO>("Challenge Token Reward")) { quantity = 1 };
    }

    /// <summary>The HUD's counters of won challenges: a helmet flies to them from the challenge, trailing, and lands in a burst.</summary>
    static void ChallengesProgress(MapHud _hud)
    {
        foreach (ChallengeProgressUI progress in new[] { _hud.progressOfNormalCombats, _hud.progressOfHardCombats })
        {
            progress.helmetTravelParticles.AddComponent<TrailRenderer>();
            progress.helmetHitParticles.AddComponent<ParticleSystem>();
            progress.helmetHitChallengeParticles.AddComponent<ParticleSystem>();
        }
    }

    /// <summary>A challenge's window: its cost button as the mission window's, an icon a difficulty (in the enum's order).</summary>
    static RandomMissionWindow ChallengeWindow()
    {
        RandomMissionWindow window = Prefab<RandomMissionWindow>("randomMissionWindow");
        MissionCostButton(window.costButton);
        window.difficultyIcons = System.Array.ConvertAll(System.Enum.GetNames(typeof(MatchDifficulties)), difficulty => Part<Image>(window, difficulty));
        window.DIFFICULTY_KEY_PREFIX = "_DIFFICULTY_";
        window.selectedDifficulty = MatchDifficulties.NONE;
        return window;
    }

    /// <summary>A mission window's pay button: its cost's icon (in a box), and its time in a box it hides when there is none.</summary>
    static void MissionCostButton(GFFMultiResourceButton _cost)
    {
        _cost.resourceIconPairs = new[] { Part<GFFResourceIconPair>(Part<Image>(_cost, "costs"), "cost") };
        _cost.buyButton.Button.targetGraphic = _cost.buyButton.gameObject.AddComponent<Image>();
        _cost.time.transform.SetParent(Part<Image>(_cost, "timeBox").transform);
    }
}
