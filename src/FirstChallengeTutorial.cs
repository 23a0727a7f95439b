/*
 * Introduces normal challenges once SelectCombatGladiatorTutorial is done. Init uses saved
 * progress and the challenge generator to decide whether any normal challenge exists or can be
 * created, and shows or hides the HUD progress bars to match. UpdateStages first waits, when
 * needed, for map initialization to finish. It then shows two dialogs, points a 3D arrow at the
 * first created challenge button, and ends. Stages advance through Resume, which is called from
 * the map progress handler, the dialogs and the button click handler.
 */
using UnityEngine;

public partial class FirstChallengeTutorial : TutorialConsumableStage
{
    /// <summary>
    /// Set only in Init. Stage 0 reads them to choose between resuming at once and waiting for the
    /// map to finish initializing.
    /// </summary>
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
            // Counts the normal random matches already stored in the default campaign's progress.
            // Any count above zero means a challenge is on the map now.
            existingChallenges = GameFSM.gameData.progress.GetCampaignProgress(MapManager.DEFAULT_CAMPAIGN_ID).GetRandomMatchsCount(MatchDifficulties.NORMAL) > 0;
            // A positive count only means challenges can be created. When this is the only flag
            // set, stage 0 waits for map initialization before going on.
            newChallenges = MapManager.Instance.generateNormalChallenges.CheckCreationConditionsForNormalChallenges() > 0;

            if (existingChallenges || newChallenges)
            {
                MapHud.Instance.progressOfNormalCombats.gameObject.SetActive(true);
                GFFWindow.CloseAll(null);
                StartTutorial(false);
            }
            else
            {
                // Both the normal and hard progress bars are hidden when no normal challenge
                // exists or can be made.
                MapHud.Instance.progressOfNormalCombats.gameObject.SetActive(false);
                MapHud.Instance.progressOfHardCombats.gameObject.SetActive(false);
            }
        }
        else
        {
            // The same hiding applies while the prerequisite tutorial is unfinished.
            MapHud.Instance.progressOfNormalCombats.gameObject.SetActive(false);
            MapHud.Instance.progressOfHardCombats.gameObject.SetActive(false);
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
                else if(existingChallenges == false && newChallenges)
                {
                    // The stage does not advance here; MapManagerInitializationProgressChange
                    // calls Resume once initialization reports finished. If neither flag were set
                    // the stage would stall, but Init starts the tutorial only when one of them is
                    // true.
                    MapManager.Instance.idleState.OnMapProgressChange += MapManagerInitializationProgressChange;
                }
                break;

            case 1:
                GFFWindow.CloseAll(null);

                RaiseEvent((uint)FirstChallengeTutorialEvents.SELECTED_TUTORIAL_ARROW);
                ShowDialog(-1, true);
                break;

            case 2:
                RaiseEvent((uint)FirstChallengeTutorialEvents.SHOW_DIALOG);
                ShowDialog(-1, true);
                break;

            case 3:
                RaiseEvent((uint)FirstChallengeTutorialEvents.CHALLENGE_BUTTON_TUTORIAL_ARROW);
                // Takes index 0 of the created buttons, so at least one normal challenge button
                // must exist by this stage.
                challengeMapButton = MapManager.Instance.generateNormalChallenges.ChallengesButtonsCreated[0];
                GameFSM.tutorialHelper.ShowArrow3D(challengeMapButton.gameObject, this, 3.0f, true, false);

                CameraBehaviour.Instance.GoTo(challengeMapButton.transform.position, 0.2f, true, 1.0f);
                // Only the challenge button is passed to BlockUIButtons, and its click handler is
                // what advances the stage.
                GameFSM.tutorialHelper.BlockUIButtons(new RebornButton[] { challengeMapButton.btn });
                challengeMapButton.btn.OnClickEvent += SelectedArrowHandler;
                break;

            case 4:
                RaiseEvent((uint)FirstChallengeTutorialEvents.FINISH);
                EndTutorialModule(false);
                break;
        }
    }

    private void MapManagerInitializationProgressChange(MapManager.MapManagerIdleState.MapProgress _mapProgress)
    {
        // Every progress value other than MAP_INI_FINISHED is ignored, and the handler stays
        // subscribed until that value arrives.
        bool comprobation = _mapProgress == MapManager.MapManagerIdleState.MapProgress.MAP_INI_FINISHED;
        if (comprobation)
        {
            // Unsubscribing before Resume keeps later progress events from advancing the tutorial
            // again.
            MapManager.Instance.idleState.OnMapProgressChange -= MapManagerInitializationProgressChange;

            base.Resume();
        }
    }

    private void SelectedArrowHandler(GameObject _obj)
    {
        // Unhooks first, so another click on the same button cannot advance a further stage.
        challengeMapButton.btn.OnClickEvent -= SelectedArrowHandler;

        GameFSM.tutorialHelper.EndArrowAndResume();
    }

    private void BuyButtonClickHandler(GameObject _obj)
    {
        MapHud.Instance.randomMissionWindow.costButton.buyButton.OnClickEvent -= BuyButtonClickHandler;

        GameFSM.tutorialHelper.EndArrowAndResume();
    }
}
