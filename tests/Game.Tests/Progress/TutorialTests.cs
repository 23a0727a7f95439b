using System;
using System.Collections.Generic;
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

    [Fact]
    public void AStageAdvancesStepByStepAndCompletesOnlyOnce()
    {
        Engine.Fresh();
        GameFSM.gameData = new GameData();
        GameFSM.userSaveGame = new UserLocalData();
        // A first start: a new user, as GameFSM.LoadAll makes one.
        GameFSM.userSaveGame.SetUserInfo(new UserInfo());
        GameFSM.userSaveGame.user.ResetForOnline();
        GameFSM.userSaveGame.user.userID = new ElmeNex.Core.Utils.CryptedData<string>(string.Empty);
        GameObject fsmObject = new GameObject("GameFSM");
        fsmObject.SetActive(false);
        GameFSM.Instance = fsmObject.AddComponent<GameFSM>();
        new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
        new GameObject("EventTracker").AddComponent<EventTracker>().ResetAnalyticsData();
        Tutorial tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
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
}
