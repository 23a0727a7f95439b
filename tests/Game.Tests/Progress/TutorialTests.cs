using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // A stage as the game writes them: its steps run in UpdateStages, the last one ends the module.
    public class ThreeStepStage : TutorialConsumableStage
    {
        public List<int> steps = new List<int>();

        protected override void UpdateStages()
        {
            steps.Add(CurrentStage);
            if (CurrentStage == 2)
                EndTutorialModule();
        }
    }

    // A first start's tutorial: a new user, as GameFSM.LoadAll makes one.
    static Tutorial NewUsersTutorial()
    {
        Engine.Fresh();
        GameFSM.gameData = new GameData();
        GameFSM.userSaveGame = new UserLocalData();
        GameFSM.userSaveGame.SetUserInfo(new UserInfo());
        GameFSM.userSaveGame.user.ResetForOnline();
        GameFSM.userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);
        GameObject fsmObject = new GameObject("GameFSM");
        fsmObject.SetActive(false);
        GameFSM.Instance = fsmObject.AddComponent<GameFSM>();
        new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        new GameObject("EventTracker").AddComponent<EventTracker>().ResetAnalyticsData();
        return new GameObject("Tutorial").AddComponent<Tutorial>();
    }

    [Fact]
    public void AStageAdvancesStepByStepAndCompletesOnlyOnce()
    {
        Tutorial tutorial = NewUsersTutorial();
        ThreeStepStage stage = ScriptableObject.CreateInstance<ThreeStepStage>();
        tutorial.stages.Add(stage);
        Assert.Same(tutorial, Tutorial.Init());
        List<Type> completed = new List<Type>();
        tutorial.OnTutorialComplete += t => completed.Add(t);

        stage.StartTutorial();
        Assert.Same(stage, tutorial.ActiveStage);
        stage.Resume();
        Assert.Empty(completed);
        stage.Resume();
        Assert.Equal(new[] { 0, 1, 2 }, stage.steps);
        Assert.Equal(new[] { typeof(ThreeStepStage) }, completed);
        Assert.Null(tutorial.ActiveStage);
        Assert.True(tutorial.isTutorialDone<ThreeStepStage>());

        // Done is done: a later start, even after the tutorial is set up again from the game data, begins nothing.
        Tutorial.Init();
        stage.StartTutorial();
        Assert.Null(tutorial.ActiveStage);
        Assert.Equal(3, stage.steps.Count);
    }

    public class SkippingStage : ThreeStepStage { }

    // A stage started past the queue while another runs from it ends without taking the queued stage with it: that one
    // begins again.
    [Fact]
    public void AStageStartedPastTheQueueLeavesTheQueuedStageToRun()
    {
        Tutorial tutorial = NewUsersTutorial();
        ThreeStepStage queued = ScriptableObject.CreateInstance<ThreeStepStage>();
        SkippingStage skipping = ScriptableObject.CreateInstance<SkippingStage>();
        tutorial.stages.AddRange(new ThreeStepStage[] { queued, skipping });
        Tutorial.Init();

        queued.StartTutorial();
        skipping.StartTutorial(true);
        skipping.Resume();
        skipping.Resume();
        Assert.Same(queued, tutorial.ActiveStage);
        Assert.Equal(new[] { 0, 0 }, queued.steps);
    }

    // The merchant built from the rock's hard coins and its chest's weapons claimed: on the next start a weapon in the
    // armory brings the gear lesson, its arrows from the residence to the gladiator, his slot and the weapon, equipped.
    [Fact]
    public void AWeaponInTheArmoryOnTheNextStartIsGivenToTheGladiatorByTheGearLessonOnce()
    {
        NewPlayer.InTheCity();
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "tap Rock", "tap obstacleSelectedButtons", "tap resourcesButton", "wait 60",
            "tap buildButton", "tap NONE", "tap ConstructionInfo/buildButton#6", "tap okButton", "wait 70", "tap Merchant",
            "tap specialButton", "tap chestButton", "tap buyButton", "wait 2");
        for (int i = 0; i < 5; i++)
            NewPlayer.Type("tap areaToClickAndOpenChest", "wait 3");
        NewPlayer.Type("tap claimBtn", "wait 3");
        Engine.NextStart();
        Program.Boot(_ => { });

        List<string> told = NewPlayer.Type("wait 3", "screen", "tap nextButton", "tap GladiatorResidence", "tap specialButton",
            "tap Spartacus/btn", "tap rightItem/btn", "screen");
        Assert.Contains(told, line => line.EndsWith("TutorialPanel/Text: \"A weapon waits in your armory. Give it to a gladiator.\""));
        string weapon = told.First(line => line.Contains("itemsOverlay/") && line.EndsWith("/btn")).Split('/').Reverse().ElementAt(1);
        told = NewPlayer.Type("tap " + weapon + "/btn", "screen", "tap nextButton");
        Assert.Contains(told, line => line.EndsWith("TutorialPanel/Text: \"Your gladiator is stronger with his new weapon.\""));
        Assert.True(Tutorial.Instance.isTutorialDone<GearEquipTutorial>());
        Assert.Contains(GameFSM.gameData.fighters[0].GetAllItems(), item => item != null && item.objPath.Contains(weapon));
    }

    // The first path's missions won: the next time the map opens, its caravan lesson (one dialog), and not again.
    [Fact]
    public void TheFirstPathsLastMissionWonTheMapShowsTheCaravanLessonOnce()
    {
        NewPlayer.InTheCity();
        // (The map's first visit brings its challenge lesson.)
        NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap mapButton", "wait 5", "tap nextButton", "tap nextButton", "tap power",
            "tap randomMissionWindow/closeButton", "tap cityBtn", "wait 5");
        foreach (string mission in new[] { "1", "2" })
            NewPlayer.Type("tap divisionChangeWindow/closeButton", "wait 3", "tap mapButton", "wait 5", "tap CampaignMatch_0_0-" + mission + " (CAMPAIGN)",
                // (The last, a boss's, opens with his intro, which a touch ends.)
                "tap buyButton", "wait 5", mission == "2" ? "tap" : "screen", "wait 2", "tap referenceFighterInfo/button", "tap Cell(0,-2)", "tap toCombatButton", "wait 120", "tap skipBtn", "wait 5");
        List<string> told = NewPlayer.Type("tap divisionChangeWindow/closeButton", "tap mapButton", "wait 5", "screen", "tap nextButton",
            "tap cityBtn", "wait 5", "tap mapButton", "wait 5", "screen");
        Assert.Single(told, line => line.EndsWith("TutorialPanel/Text: \"Build a caravan in your city to travel to the next path.\""));
        Assert.True(Tutorial.Instance.isTutorialDone<CaravanTutorial>());
    }
}
