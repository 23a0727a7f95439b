using System.Collections.Generic;
using System.Linq;
using Xunit;

// The sculptor as the player plays it: built from the build window, a statue of Mars refused without its orbs, then
// made with the developer menu's orbs, waited out and placed; its bonus shortens the city's builds; its lessons show once.
public class SculptorTests
{
    static List<string> Screen() => NewPlayer.Type("screen");

    static string Lesson() => Screen().FirstOrDefault(line => line.StartsWith("  text  TutorialPanel/Text: "));

    [Fact]
    public void AStatueOfMarsMadeWithItsOrbsAndPlacedShortensTheCitysBuildsAndTooFewOrbsAreRefused()
    {
        NewPlayer.InTheCity();
        List<string> entries = NewPlayer.Type("tap buildButton", "tap GLADIATORS", "screen").Where(line => line.Contains("/ConstructionInfo/buildName:")).ToList();
        NewPlayer.Type("tap ConstructionInfo/buildButton#" + (entries.FindIndex(line => line.EndsWith("\"Sculptor\"")) + 1), "tap okButton", "wait 70",
            "tap Sculptor", "tap Sculptor", "tap specialButton", "wait 2");
        Assert.Contains("  text  CityHud/Hud/WINDOWS/sculptorWindow/rowTemplate/rowTitleAndDesc: \"Mars: build time of the city\"", Screen());
        // Without its three small orange orbs the statue is refused, and nothing starts.
        NewPlayer.Type("tap statueTemplate#7");
        Assert.Contains("  text  CityHud/Hud/ErrorMessage: \"You don't have enough orbs for this statue.\"", Screen());
        Assert.Null(GameFSM.gameData.GetCacheStatueBuilding());

        // The developer menu's orbs' row gives them; the sculptor's lesson greets the city it built.
        Engine.NextStart();
        Program.Boot(_ => { }, "DeveloperScene");
        NewPlayer.Type("type \"orb ORANGE SMALL/valueToAddInput\" 3", "tap \"orb ORANGE SMALL/add\"", "tap toCity", "wait 5");
        Assert.Equal("  text  TutorialPanel/Text: \"Your sculptor carves statues of the gods from celestial orbs. Each god's statue gives your city a bonus.\"", Lesson());
        NewPlayer.Type("tap nextButton", "tap Sculptor", "tap specialButton", "wait 2", "tap statueTemplate#7", "wait 62");
        Assert.Equal(0, OrbManager.Instance.GetOrbQuantity(OrbManager.OrbColor.ORANGE, OrbManager.OrbSize.SMALL));
        NewPlayer.Type("tap m_buildButton", "wait 1", "tap okButton", "wait 2");
        SculptorStatue statue = CityManager.Instance.GetEntitiesOfType<SculptorStatue>().Single();
        Assert.Equal(1, statue.GetLevel());
        // Placed beside the headquarters and the residence, a touch on it selects it (their colliders are their footprints).
        Assert.Contains("  text  CityHud/Hud/FLOATING_FRONT/buildingSelectedButtons/buildingName: \"Small statue of Mars\"", NewPlayer.Type("tap " + statue.name, "screen"));
        NewPlayer.Type("tap Floor");
        float bonus = GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME);
        Assert.InRange(bonus, 0.05f, 0.2f);
        Assert.Contains("  text  CityHud/Hud/WINDOWS/constructionWindow/bonusText: \"+" + UnityEngine.Mathf.RoundToInt(bonus * 100) + "%\"",
            NewPlayer.Type("tap buildButton", "tap NONE", "screen"));

        // The next start keeps the statue and its bonus, and shows its god's lesson once.
        Engine.NextStart();
        Program.Boot(_ => { });
        NewPlayer.Type("wait 5");
        Assert.Equal("  text  TutorialPanel/Text: \"Mars's statue shortens the build time of every building of your city.\"", Lesson());
        NewPlayer.Type("tap nextButton");
        Assert.Equal(bonus, GameFSM.gameData.GetGlobalAccumulatedBonus(BonusTypes.BUILD_TIME));
        Engine.NextStart();
        Program.Boot(_ => { });
        NewPlayer.Type("wait 5");
        Assert.Null(Lesson());
    }
}
