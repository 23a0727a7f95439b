using System.Collections.Generic;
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
        var told = new List<string>();
        foreach (string line in new[] { "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButon" })
            Program.Command(line, told.Add);
        Assert.Contains("No active object is named \"okButon\"; nothing is touched. Did you mean CityHud/Hud/FLOATING_FRONT/writeNameWindow/okButton?", told);
        Assert.True(CityHud.Instance.writeNameWindow.IsOpen);

        foreach (string line in new[] { "tap okButton", "tap nextButton", "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap okButton", "wait 300" })
            Program.Command(line, told.Add);
        Assert.Equal("Nova", GameFSM.userSaveGame.GetUserInfo().GetUserName());
        Building residence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        Assert.Equal(0, residence.GetLevel());
        // The finished building is tapped where the camera shows it: the city's ray from its own camera selects it.
        Program.Command("tap GladiatorResidence", told.Add);
        Assert.Equal(1, residence.GetLevel());
        Assert.Empty(TaskManager<TaskTypes>.Instance.GetAllActiveTasks());
    }
}
