/*
 * Introduces epic challenges once SelectCombatGladiatorTutorial is done and either an epic random
 * match already exists or the generator reports that one can be created. Stage 0 resumes at once
 * for existing matches; otherwise it waits on the map progress event. Stage 1 closes all windows
 * and shows a dialog, and stage 2 raises a FINISH event and ends the module. Unlike the
 * normal-challenge tutorial, it never shows or hides the HUD progress bars.
 */
using UnityEngine;

public class FirstEpicChallengeTutorial : TutorialConsumableStage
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
            // Any epic match already saved in the default campaign lets stage 0 resume
            // immediately.
            existingChallenges = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID).GetRandomMatchsCount(MatchDifficulties.EPIC) > 0;
            // Asks the generator about EPIC difficulty, and only a count above zero marks
            // challenges as creatable.
            newChallenges = MapManager.Instance.generateEpicChallenges.CheckCreationConditionsForHardAndEpicChallenges(MatchDifficulties.EPIC, false) > 0;

            if (existingChallenges || newChallenges)
            {
                StartTutorial(false);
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
                    // Resume happens in the handler below once progress reaches
                    // GENERATE_HARD_CHALLENGES. Other progress values leave stage 0 waiting.
                    MapManager.Instance.idleState.OnMapProgressChange += MapManagerInitializationProgressChange;
                }
                break;

            case 1:
                GFFWindow.CloseAll(null);

                RaiseEvent((uint)FirstEpicChallengeTutorialEvents.SELECTED_TUTORIAL_ARROW);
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
        bool comprobation = _mapProgress == MapManager.MapManagerIdleState.MapProgress.GENERATE_HARD_CHALLENGES;
        if (comprobation)
        {
            // Removed before Resume, so the handler causes at most one stage advance.
            MapManager.Instance.idleState.OnMapProgressChange -= MapManagerInitializationProgressChange;

            base.Resume();
        }
    }
}
