/*
 * Starts the game through Program.Boot, which reports each scene load and state change as a line
 * and returns the state reached. A first start on a fresh engine must pass every boot state and
 * end in the first combat, leaving a compressed and encrypted save on disk. A later start, after
 * the first combat, must load that save and reach the city with the same user.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

public class BootTests
{
    [Fact]
    public void ANewGameFsmRunsEveryBootStepInOrderOnAFirstStart()
    {
        Engine.Fresh();
        var told = new List<string>();
        FSM.FSMState reached = Program.Boot(told.Add);

        // The lines are compared in the exact order the callback received them.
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
        // The save file's path is built the same way the game stores GameData, compressed and
        // encrypted.
        Assert.True(System.IO.File.Exists(LocalSaveGame<GameData>.GetCompleteAndUniquePath(typeof(GameData).ToString(), ConversionMode.CompressedAndEncrypted, false, false)));
    }
}

public class SecondStartTests
{
    [Fact]
    public void AStartAfterTheFirstCombatLoadsTheSaveAndBootsToTheCity()
    {
        Engine.ToTheCityPastTheFirstCombat();
        // The user id is read before the restart, so finding it again afterwards shows that the
        // save was loaded rather than a new user made.
        string userId = GameFSM.userSaveGame.GetUserInfo().GetUserId();

        Engine.NextStart();
        var told = new List<string>();
        FSM.FSMState reached = Program.Boot(told.Add);

        Assert.Same(GameFSM.Instance.cityState, reached);
        Assert.Contains("scene: City", told);
        Assert.Equal(userId, GameFSM.userSaveGame.GetUserInfo().GetUserId());
        // The headquarters the city's first visit built stands again, from the save.
        Assert.Single(CityManager.Instance.buildingsInsideCity);
        // The only building is the headquarters, at level 1.
        Assert.Equal(1, CityManager.GetHqLevel());
    }
}
