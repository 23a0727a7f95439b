using System.Collections.Generic;
using System.Linq;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

public class CommandTests
{
    [Fact]
    public void TypedTouchesNameTheCityBuildTheResidenceWaitOutItsBuildAndTapItAndAMistypedNameTouchesNothing()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        Assert.Single(CityManager.Instance.buildingsInsideCity);
        var told = new List<string>();
        foreach (string line in new[] { "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButon" })
            Program.Command(line, told.Add);
        Assert.Contains("No active object is named \"okButon\"; nothing is touched. Did you mean CityHud/Hud/FLOATING_FRONT/writeNameWindow/okButton?", told);
        Assert.True(CityHud.Instance.writeNameWindow.IsOpen);

        foreach (string line in new[] { "tap okButton", "tap nextButton", "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton" })
            Program.Command(line, told.Add);
        int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD), wood = GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD);
        foreach (string line in new[] { "tap okButton", "wait 300" })
            Program.Command(line, told.Add);
        Assert.Equal("Nova", GameFSM.userSaveGame.GetUserInfo().GetUserName());
        // The residence's build is paid.
        Assert.Equal(gold - 100, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Equal(wood - 50, GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD));
        Building residence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        Assert.Equal(0, residence.GetLevel());
        // The finished building is tapped where the camera shows it: the city's ray from its own camera selects it.
        foreach (string line in new[] { "tap GladiatorResidence", "wait 2" })
            Program.Command(line, told.Add);
        Assert.Equal(1, residence.GetLevel());
        Assert.Empty(TaskManager<TaskTypes>.Instance.GetAllActiveTasks());
        EngineLoop.RunFrames(300, () => !SaveGameManager.Instance.IsSaving);

        Engine.NextStart();
        FSM.FSMState reached = Program.Boot(_ => { });
        Assert.Same(GameFSM.Instance.cityState, reached);
        // The statue tutorial begins as the residence stands and holds the game's saves until it ends
        // (TutorialConsumableStage.TutorialBegin): the next start has the residence as the starting tutorial's end saved it.
        Assert.Equal(new[] { "GladiatorResidence:0", "Headquarters:1" },
            CityManager.Instance.buildingsInsideCity.Select(building => building.BuildingData.originalPrefab + ":" + building.GetLevel()).OrderBy(name => name));
    }
}
