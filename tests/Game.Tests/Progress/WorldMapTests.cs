using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class WorldMapTests
{
    // After the first combat: the city's lessons (a name, the residence built, a gladiator hired), which end its input.
    static readonly string[] CityLessons =
    {
        "wait 10", "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton",
        "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap okButton", "wait 300",
        "tap GladiatorResidence", "wait 2", "tap nextButton", "tap GladiatorResidence", "tap hireGladiatorButton",
        "tap nextButton", "tap buyHardButton", "tap openButton", "wait 10", "tap hireFighterButton",
        "type inputText Spartacus", "tap writeNameWindow/okButton", "tap exitButton", "wait 5",
    };

    // The next start's lesson: an XP potion drunk from the gladiator's window (the residence's gladiators, its consumables).
    static readonly string[] ConsumablesLesson =
    {
        "wait 3", "tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap consumablesBtn",
        "tap XPPotion/btn", "wait 3", "tap nextButton", "wait 3",
    };

    // The city's next lesson leads to the map, whose lesson leads to the first mission; its window's play button
    // pays the cost, the arena's lesson to place the gladiator on a cell (the enemy's first: taken) and send it.
    internal static readonly string[] FirstMission =
    {
        "tap nextButton", "tap mapButton", "wait 5", "tap nextButton", "tap CampaignMatch_0_0-0 (CAMPAIGN)",
        "screen", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(-1,3)", "screen", "tap Cell(0,-2)",
        "tap toCombatButton",
    };

    /// <summary>
    /// A new player's first start to the city with a gladiator hired; the program quits and starts again, and the
    /// gladiator drinks the consumables' lesson's potion.
    /// </summary>
    internal static void ToTheCityWithAGladiator()
    {
        Engine.Fresh();
        Program.Boot(_ => { });
        foreach (string line in FirstCombatTests.Playthrough.Concat(CityLessons))
            Program.Command(line, _ => { });
        Engine.NextStart();
        Program.Boot(_ => { });
        foreach (string line in ConsumablesLesson)
            Program.Command(line, _ => { });
    }

    // Back on the map, the second mission: the gladiator ordered by a drag onto an enemy, the combat's speed and auto
    // mode touched, the fight won; then the third, surrendered once it runs.
    static readonly string[] SecondAndThirdMissions =
    {
        "tap CampaignMatch_0_0-1 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
        "tap toCombatButton", "wait 1", "drag \"Gladiator Spartacus\" \"Gladiator Gannicus\"", "tap speedButton", "tap autoButton", "screen",
        "wait 60", "screen", "tap skipBtn", "wait 5", "tap mapButton", "wait 5",
        "tap CampaignMatch_0_0-2 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
        "tap toCombatButton", "wait 2", "tap surrenderButton", "wait 5", "screen", "tap skipBtn", "wait 5",
    };

    [Fact]
    public void CampaignMissionsByTouchesTheFirstWonWithItsChestTheSecondWonWithOrdersSpeedAndAutoTheThirdSurrenderedAndTheStarsSaved()
    {
        ToTheCityWithAGladiator();
        FirstCombatTests.Shows(FirstMission.Concat(new[] { "wait 30", "screen", "tap skipBtn", "wait 5", "tap Chest", "wait 5", "screen", "tap claimBtn", "wait 5",
                "tap mapButton", "wait 5", "screen" }).Concat(SecondAndThirdMissions),
            "  text  MapCanvas/MapHud/WINDOWS/campaignMissionWindow/costButton/costs/cost/quantityLabel: \"10\"",
            "  text  NewCombatHud/ErrorMessage: \"This cell is taken.\"",
            "  text  NewCombatHud/EndGameWindow/fameText: \"15\"",
            "  text  NewCombatHud/EndGameWindow/fixedRewardsParent/Gold Reward/quantityLabel: \"20\"",
            "  text  NewCombatHud/CombatChestRewardsWindow/rewardsWindowAnchor/ChestRewardsWindow/scroll/content/0 - [Reward] Type:Gold Reward Quantity:15 Rarity:R1 Claimed:False/value: \"+15\"",
            "  touch MapManager/Path 0/Missions/CampaignMatch_0_0-1/CampaignMatch_0_0-1 (CAMPAIGN)",
            "  text  NewCombatHud/autoButton/combatToggleForAutoButton/toggleOn: \"Auto: on\"",
            "  text  NewCombatHud/speedButton/speedButtonToggle/toggleOn: \"Speed: x2\"",
            "  text  NewCombatHud/EndGameWindow/fameText: \"30\"",
            "  text  NewCombatHud/EndGameWindow/fixedRewardsParent/Gold Reward/quantityLabel: \"40\"",
            "  text  NewCombatHud/EndGameWindow/fameText: \"-8\"");
        Assert.Equal(900 - 10 + 20 + 15 - 20 + 40 - 30, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
        EngineLoop.RunFrames(300, () => !SaveGameManager.Instance.IsSaving);

        // The next start finds the won missions' stars, none for the lost one.
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "0-0", "0-1", "0-2" }.Select(mission =>
            GameFSM.gameData.progress.CreateOrGetCampaignResult(MapManager.DEFAULT_CAMPAIGN_ID, "Path 0", "CampaignMatch_0_" + mission).stars));
    }
}
