/*
 * Introduces hard challenges after SelectCombatGladiatorTutorial. The hard progress bar is shown
 * only when a hard random match already exists or the generator reports one can be created, and
 * hidden otherwise. Stage 0 either resumes at once or waits for the map progress event. Stage 1
 * closes all windows and shows a dialog, and stage 2 raises FINISH and ends the module.
 */
using UnityEngine;

public class FirstHardChallengeTutorial : TutorialConsumableStage
{
    private bool existingChallenges = false;
    private bool newChallenges = false;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        bool secondBattleCompleted = myManager.isTutorialDone<SelectCombatGladiatorTutorial>();
        if (consumed)
        {
            return;
        }
        else if (secondBattleCompleted)
        {
            // This branch is reached only after the prerequisite is done. Before that, Init leaves
            // the hard bar as it is.
            existingChallenges = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID).GetRandomMatchsCount(MatchDifficulties.HARD) > 0;
            newChallenges = MapManager.Instance.generateEpicChallenges.CheckCreationConditionsForHardAndEpicChallenges(MatchDifficulties.HARD, false) > 0;

            if (newChallenges || existingChallenges)
            {
                // The bar is switched on before the tutorial starts. When neither flag is set, it
                // is hidden and no tutorial starts.
                MapHud.Instance.progressOfHardCombats.gameObject.SetActive(true);
                StartTutorial(false);
            }
            else
            {
                MapHud.Instance.progressOfHardCombats.gameObject.SetActive(false);
            }
        }
    }

    protected override void UpdateStages()
    {
        base.UpdateStages();

        switch (CurrentStage)
        {
            case 0:
                if (existingChallenges)
                {
                    base.Resume();
                }
                else if (existingChallenges == false && newChallenges)
                {
                    // Stage 0 stays here until the handler below sees GENERATE_NORMAL_CHALLENGES
                    // and calls Resume.
                    MapManager.Instance.idleState.OnMapProgressChange += MapManagerInitializationProgressChange;
                }
                break;

            case 1:
                GFFWindow.CloseAll(null);
                RaiseEvent((uint)FirstHardChallengeTutorialEvents.SELECTED_TUTORIAL_ARROW);

                ShowDialog(-1, true);
                break;

            case 2:
                RaiseEvent((uint)FirstHardChallengeTutorialEvents.FINISH);
                EndTutorialModule(false);
                break;
        }
    }

    private void MapManagerInitializationProgressChange(MapManager.MapManagerIdleState.MapProgress _mapProgress)
    {
        bool comprobation = _mapProgress == MapManager.MapManagerIdleState.MapProgress.GENERATE_NORMAL_CHALLENGES;
        if (comprobation)
        {
            // Unsubscribes before resuming, so later progress events cannot advance another stage.
            MapManager.Instance.idleState.OnMapProgressChange -= MapManagerInitializationProgressChange;

            base.Resume();
        }
    }
}
