using Xunit;

public class WorldMapTests
{
    [Fact]
    public void FromTheCityTheWorldMapOpensWithOnlyItsFirstPathsFirstMissionToPlay()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        Engine.InAFrame(() => CombatManager.Instance.Exit(CombatManager.EXIT_REASON.MATCH_ENDED));
        Assert.True(UnityEngine.EngineLoop.RunFrames(300, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.cityState));

        Engine.InAFrame(() => GameFSM.Instance.GoToMapScene());
        Assert.True(UnityEngine.EngineLoop.RunFrames(300, () => GameFSM.Instance.fsm.GetCurrentState() == GameFSM.Instance.mapState));
        UnityEngine.EngineLoop.RunFrames(100);

        Assert.True(MapManager.Instance.IsIdle());
        Assert.True(MapManager.Instance.paths[0].isUnlocked);
        Assert.False(MapManager.Instance.paths[1].isUnlocked);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(MapManager.Instance.paths[0].campaignMissions, mission => mission.isAvailable));
    }
}
