using Xunit;

public class AimedSkillTests
{
    // The gladiator levels up at a training building and picks his first skill; in the map's second mission the skill's
    // button is touched and aimed: at himself first (refused), then at the enemy, which spends its skill point.
    [Fact]
    public void AGladiatorsLearnedSkillIsAimedAtAnEnemyByTouchesAfterAnAllyIsRefused()
    {
        NewPlayer.InTheCity();
        FirstCombatTests.Shows(new[]
            {
                "tap divisionChangeWindow/closeButton", "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton#4",
                "tap okButton", "wait 130", "tap SwordShieldTraining", "tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn",
                "tap promoteBtn", "tap multiResourcesButtonInstance/buyButton", "wait 75", "tap selectButton#1", "wait 3", "tap nextButton",
                "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton",
                "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
                "tap toCombatButton", "wait 3", "tap skillCombatInfo/rebornButton", "tap Gladiator Spartacus", "screen",
                "tap Gladiator Gannicus", "screen",
            },
            "  text  NewCombatHud/fighterReferenceSkillsInfo/skillCombatInfo/skillPoints: \"1\"",
            "  text  NewCombatHud/ErrorMessage: \"Choose a target this skill can reach.\" (2 of them)",
            "  text  NewCombatHud/skillPointsText: \"-1\"");
    }
}
