using System.Collections.Generic;
using Xunit;

public class BootTests
{
    [Fact]
    public void ANewGameFsmRunsEveryBootStepInOrderOnAFirstStart()
    {
        Engine.Fresh();
        var told = new List<string>();
        Program.Boot(told.Add);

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
        }, told);
    }
}
