using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldMapTests
{
    // A start past the first combat, in the city (with a gladiator), then to the map.
    static void ToTheMap(bool _withGladiator)
    {
        Engine.ToTheCityPastTheFirstCombat();
        if (_withGladiator)
            GameFSM.gameData.AddFighter(FighterManager.Instance.GenerateAIFighterData(FighterTypes.SWORD_SHIELD, 0, 1, false, 1f, null, false));

        Engine.InAFrame(() => GameFSM.Instance.GoToMapScene());
        Assert.True(EngineLoop.RunFrames(300, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.mapState));
        EngineLoop.RunFrames(100);
    }

    [Fact]
    public void FromTheCityTheWorldMapOpensWithOnlyItsFirstPathsFirstMissionToPlayAndItsCityButtonGoesBack()
    {
        ToTheMap(false);

        Assert.True(MapManager.Instance.IsIdle());
        Assert.True(MapManager.Instance.paths[0].isUnlocked);
        Assert.False(MapManager.Instance.paths[1].isUnlocked);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(MapManager.Instance.paths[0].campaignMissions, mission => mission.isAvailable));

        Engine.InAFrame(() => MapHud.Instance.cityBtn.Button.onClick.Invoke());
        Assert.True(EngineLoop.RunFrames(300, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.cityState));
    }

    [Fact]
    public void AMissionsWindowShowsItsMatchAndItsPlayButtonPaysTheCostAndGoesToItsArena()
    {
        ToTheMap(true);
        CampaignMapMission mission = MapManager.Instance.paths[0].campaignMissions[0];
        Engine.InAFrame(() => mission.uiBtn.btn.Button.onClick.Invoke());
        EngineLoop.RunFrames(5);

        CampaignMissionWindow window = (CampaignMissionWindow)MapHud.Instance.campaignMissionWindow;
        Assert.True(window.IsOpened);
        Assert.Equal(MatchDifficulties.NORMAL, window.MatchSnapshot.difficulty);
        Assert.Equal(mission.mission.GetTotalPower(MatchDifficulties.NORMAL), window.MatchSnapshot.totalPower);
        int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD);

        Engine.InAFrame(() => window.costButton.buyButton.Button.onClick.Invoke());
        Assert.True(EngineLoop.RunFrames(600, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.combatState));
        Assert.Equal(gold - window.MatchSnapshot.costs[0].quantity, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Same(window.MatchSnapshot, GameFSM.Instance.combatState.matchSnapshot);
        Assert.Equal(mission.mission.scene, SceneManager.GetActiveScene().name);
    }
}
