using UnityEngine;
using System.Linq;
using Xunit;

public class WorldMapTests
{
    // On the map (the first mission won), the first challenge's lesson leads to it (its window closed) and the third
    // mission's boss speaks, his words closed by the next touch (while the lesson holds the map, on its next visit): the
    // second mission's chest, touched before the mission is won; the second
    // mission, the gladiator ordered by a drag onto an enemy, the combat's speed and auto mode touched, the fight won;
    // its chest on the map opened and claimed, the map's chest of hard coins touched; then the boss's mission,
    // his intro touched through, surrendered once it runs.
    static readonly string[] SecondAndThirdMissions =
    {
        "tap mapButton", "wait 5", "screen", "tap nextButton", "tap nextButton", "tap power", "tap randomMissionWindow/closeButton",
        "tap cityBtn", "wait 5", "tap mapButton", "wait 5", "screen", "tap MissionChest/Chest", "screen",
        "tap CampaignMatch_0_0-1 (CAMPAIGN)", "screen", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
        "tap toCombatButton", "wait 1", "drag \"Gladiator Spartacus\" \"Gladiator Gannicus\"", "tap speedButton", "tap autoButton", "screen",
        "wait 60", "screen", "tap skipBtn", "wait 5", "tap mapButton", "wait 5",
        "tap MissionChest/Chest", "wait 3", "screen", "tap claimBtn", "wait 2", "tap ChestPoint/Chest", "wait 3", "screen",
        "tap CampaignMatch_0_0-2 (CAMPAIGN)", "tap buyButton", "wait 5", "screen", "tap", "wait 2", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
        "tap toCombatButton", "wait 2", "tap surrenderButton", "wait 5", "screen", "tap skipBtn", "wait 5",
    };

    [Fact]
    public void CampaignMissionsByTouchesTheSecondWonWithOrdersSpeedAndAutoItsChestOpenedTheThirdSurrenderedAndTheStarsSaved()
    {
        NewPlayer.InTheCity();
        FirstCombatTests.Shows(SecondAndThirdMissions,
            "  text  MapCanvas/bossMapDialogPrefab/bossName: \"Gannicus\"",
            "  text  MapCanvas/bossMapDialogPrefab/text: \"Come and face me if you dare!\"",
            "  text  MapCanvas/ErrorMessage: \"Win this mission to open its chest.\"",
            "  text  MapCanvas/MapHud/WINDOWS/campaignMissionWindow/costButton/costs/cost/quantityLabel: \"20\"",
            "  text  NewCombatHud/autoButton/combatToggleForAutoButton/toggleOn: \"Auto: on\"",
            "  text  NewCombatHud/speedButton/speedButtonToggle/toggleOn: \"Speed: x2\"",
            "  text  NewCombatHud/EndGameWindow/fameText: \"15\"",
            "  text  NewCombatHud/EndGameWindow/fixedRewardsParent/Gold Reward/quantityLabel: \"40\"",
            "  text  MapCanvas/MapHud/WINDOWS/worldMapRewardsWindow/rewardsWindowAnchor/ChestRewardsWindow/scroll/content/0 - [Reward] Type:Gold Reward Quantity:50 Rarity:R1 Claimed:False/value: \"+50\"",
            "  text  MapCanvas/MapHud/hardBar/label: \"5\"",
            "  text  NewCombatHud/dialog/text: \"So you made it this far. This arena is mine!\"",
            "  text  NewCombatHud/EndGameWindow/fameText: \"-8\"");
        Assert.Equal(925 - 20 + 40 + 50 - 30, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
        Assert.Equal(5, GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN));
        Assert.Same(GameFSM.Instance.cityState, GameFSM.Instance.fsm.GetCurrentState());
        EngineLoop.RunFrames(300, () => !SaveGameManager.Instance.IsSaving);

        // The next start finds the won missions' stars, none for the lost one.
        Engine.NextStart();
        Program.Boot(_ => { });
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "0-0", "0-1", "0-2" }.Select(mission =>
            GameFSM.gameData.progress.CreateOrGetCampaignResult(MapManager.DEFAULT_CAMPAIGN_ID, "Path 0", "CampaignMatch_0_" + mission).stars));
    }

    // The challenge that turned up on the map once the first mission was won: its window (touched on its power label, where
    // the challenge's lesson leads),
    // its first round (the enemy's cell first), the power-ups between its rounds (the heal refused at full health), one
    // taken free, its second round, its rewards; back on the map, the won challenge is gone.
    [Fact]
    public void AMapChallengeOfTwoRoundsByTouchesAPowerUpBetweenThemItsGoldAndItLeavesTheMap()
    {
        NewPlayer.InTheCity();
        FirstCombatTests.Shows(new[]
            {
                "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power", "screen", "tap buyButton", "wait 5", "tap referenceFighterInfo/button",
                "tap Cell(-1,3)", "screen", "tap Cell(0,-2)", "tap toCombatButton", "wait 30", "tap toCombatButton", "wait 2",
                "tap freeButton#1", "screen",
            },
            "  text  MapCanvas/MapHud/WINDOWS/randomMissionWindow/levelNameTxt: \"Challenge 1\"",
            "  text  MapCanvas/MapHud/WINDOWS/randomMissionWindow/countersPlaceHolder/countersModule/roundsText: \"2\"",
            "  text  NewCombatHud/ErrorMessage: \"This cell is taken.\"",
            "  text  NewCombatHud/comabtModeInfo/matchModeLabel: \"Round 2/2\"",
            "  text  NewCombatHud/SelectPowerUpWindow/powerUpInfoTemplate/errorMsg: \"Your gladiators are already at full health.\"");
        // The first free one: the heal if the first round hurt the gladiator, else a skill point; the rest cost hard coins.
        Assert.Single(CombatManager.Instance.GetComponent<CombatPowerUpManager>().powerUpsBuyLog.Single());
        FirstCombatTests.Shows(new[] { "tap SelectPowerUpWindow/toCombatButton", "wait 60", "screen", "tap skipBtn", "wait 5", "tap mapButton", "wait 5" },
            "  text  NewCombatHud/EndGameWindow/fixedRewardsParent/Gold Reward/quantityLabel: \"60\"");
        Assert.DoesNotContain(NewPlayer.Type("screen"), line => line.Contains("(CHALLENGE)"));
        Assert.Equal(925 + 60, GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD));
    }
}
