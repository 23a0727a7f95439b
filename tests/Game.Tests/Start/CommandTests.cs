using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CommandTests
{
    [Fact]
    public void TypedTouchesNameTheCityThroughTheTutorialsWindowsAndAMistypedNameTouchesNothing()
    {
        Engine.ToTheCityPastTheFirstCombat();
        EngineLoop.RunFrames(300);
        var told = new List<string>();
        foreach (string line in new[] { "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButon" })
            Program.Command(line, told.Add);
        Assert.Contains("No active object is named \"okButon\"; nothing is touched. Did you mean CityHud/FLOATING_FRONT/writeNameWindow/okButton?", told);
        Assert.True(CityHud.Instance.writeNameWindow.IsOpen);

        Program.Command("tap okButton", told.Add);
        Program.Command("screen", told.Add);
        Assert.Equal("Nova", GameFSM.userSaveGame.GetUserInfo().GetUserName());
        Assert.Contains("  text  CityNameSign: \"Nova\"", told);
        Assert.Contains("  touch TutorialPanel/nextButton", told);
    }
}
