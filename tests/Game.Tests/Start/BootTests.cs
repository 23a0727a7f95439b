using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void ANewGameFsmRunsEveryBootStepInOrderOnAFirstStart()
    {
        Engine.Fresh();
        var told = new List<string>();
        FSM.FSMState reached = Program.Boot(told.Add);

        Assert.Equal(new[]
        {
            "scene: Splash",
            "state: LocalInitState -> GraphicsConfigurationState",
            "state: AndroidAskForPermissionsState -> LocalInitState",
            "state: - -> AndroidAskForPermissionsState",
            "scene: PerformanceSceneAndroid",
            "state: GraphicsConfigurationState -> OnlineInitState",
            "state: CheckCanPlayState -> DownloadContentState",
            "state: OnlineInitState -> CheckCanPlayState",
            "state: DownloadContentState -> FinalInitCallBeforePlayingState",
            "state: FinalInitCallBeforePlayingState -> LoadingState",
            "scene: Battle_Arena_1",
            "state: LoadingState -> CombatState",
        }, told);
        // A first start opens with the first combat, and the game is saved on the way.
        Assert.Same(GameFSM.Instance.combatState, reached);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "GameData_root.enc")));
    }
}
