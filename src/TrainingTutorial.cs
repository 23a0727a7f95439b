/*
 * Runs a city tutorial that walks the player from the training building to training one gladiator.
 * Init starts it only if the component is enabled, it is not consumed, and the required campaign
 * mission has a result. No non-hero fighter may already be training, and a full-health gladiator
 * must be able to level up within the training building's limit. UpdateStages then steps through
 * tapping the building, opening its training window, and pressing the gladiator's action button.
 * After that come an optional Facebook login prompt and completion. Window and building events
 * call Resume or reset the tutorial to stage 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class TrainingTutorial : CityTutorial
{
    public CampaignMatch missionCompletedCondition;

    #region Public
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        //Check if this tutorial can start
        if (enabled)
        {
            if (consumed) return;
            GameProgress.CampaignResultData match = GameFSM.gameData.progress.GetCampaignResult(missionCompletedCondition.campaignId, missionCompletedCondition.pathId, missionCompletedCondition.GetName());

            if (match == null) return;

            base.Init(_savedData, _t);

            bool trainingCapable = false;
            //Getting the first fighter available for training
            foreach (CityFighter cf in CityManager.Instance.GetAllFighters())
            {
                // Heroes are ignored, and any other fighter with training above zero stops the
                // scan and keeps the tutorial from starting.
                if (cf.Data.type == FighterTypes.HERO) continue;

                if (cf.Data.training > 0)
                {
                    trainingCapable = true;
                    break;
                }

                // Only the first full-health gladiator is cached, and a fighter already cached is
                // kept. For example, with untrained gladiators at health 0.5 and 1.0, the second
                // one is cached.
                if (cf.Data.normalizedHealth == 1.0f)
                {
                    if (cachedFighter == null && cf.Data.type == FighterTypes.GLADIATOR)
                    {
                        cachedFighter = cf;
                    }
                    continue;
                }
            }

            if (!trainingCapable)
            {
                if (cachedFighter != null)
                {
                    if(cachedFighter.Data.CanLevelUp())
                    {
                        cachedTraining = (TrainingBuilding)CityManager.Instance.FindBuilding(UniqueBuildingTypes.SWORD_SHIELD_TRAINING);

                        // The training building must stand, and the fighter's meta level must
                        // not exceed its maximum gladiator level.
                        if (cachedTraining != null && cachedTraining.GetMaxGladiatorLevel() >= cachedFighter.Data.GetMetaLevel())
                        {
                            StartTutorial();
                        }
                    }
                }
            }

        }
    }

    public override void StartTutorial(bool _skipQueue = false)
    {
        base.StartTutorial(_skipQueue);
        GameFSM.SceneExit -= GameFSM_SceneExit;
    }
    #endregion

    #region private
    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                GFFWindow.CloseAll();

                ShowDialog(-1, true);

                break;
            case 1:
                RaiseEvent((int)TutorialEvents.TRAINING_CENTER_TAP);

                CameraBehaviour.Instance.GoTo(cachedTraining.transform.position);
                GameFSM.tutorialHelper.ShowArrow3D(cachedTraining.gameObject, this);

                cachedTraining.onSelectBuilding += SelectedBuildingHandler;

                break;
            case 2:
                RaiseEvent((int)TutorialEvents.TRAINING_TAP);

                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);

                // Removing the handler before adding it keeps one Resume subscription even when
                // stage 2 runs again after a reset to stage 1.
                CityHud.Instance.trainingWindow.OnInitialize -= Resume;
                CityHud.Instance.trainingWindow.OnInitialize += Resume;
                
                break;
            case 3:
                RaiseEvent((int)TutorialEvents.TRAINING_SLOT_SELECTED);

                cachedTraining.onSelectBuilding -= SelectedBuildingHandler;


                break;
            case 4:
                CityHud.Instance.trainingWindow.OnInitialize -= Resume;
  
                // The cached gladiator's goldCost from the training window is registered as needed
                // gold; FindGladiator is looked up again for the button below.
                AddNeededResources(new GFFResourcesCollection(ResourceTypes.GOLD, CityHud.Instance.trainingWindow.FindGladiator(cachedFighter).goldCost));
                
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.trainingWindow.FindGladiator(cachedFighter).actionButton, this, 100);
                // Closing the training window is what moves the flow past stage 4; stage 5 removes
                // this handler.
                CityHud.Instance.trainingWindow.OnClose+=Resume;
                break;
            case 5:
                RaiseEvent((int)TutorialEvents.TRAINING_SELECTED);

                CityHud.Instance.trainingWindow.OnClose-=Resume;
                GFFWindow.CloseAll();
                
                ShowDialog(-1, true);

                if (Social.localUser.authenticated)
                {
                    string _key="ACHIEVEMENT_ID_PLACEHOLDER";
                    double _value=100;
                    Social.ReportProgress(_key , _value , (bool success)  => 
                        {
                            // handle success or failure
                        });
                }
                break;
            case 6:
                // The Facebook window opens only when the player is not logged in and Facebook
                // login is enabled; otherwise the stage is skipped at once.
                if (!Facebook.Unity.FB.IsLoggedIn && GameFSM.Instance.enableFacebookLogin)
                {
                    CityHud.Instance.facebookWindow.Open();
                    CityHud.Instance.facebookWindow.OnClose += OnFacebookWindowClose;
                }
                else
                {
                    Skip();
                }
                break;

            case 8:
                RaiseEvent((int) TutorialEvents.TRAINING_COMPLETED);
                EndTutorialModule(false, true);
             
                break;
        }

    }
    #endregion

    #region Event handlers
    protected void SelectedBuildingHandler(Building _building, bool _isSelected)
    {
        // The coroutine runs on the GameFSM instance rather than on this tutorial, and it defers
        // the check to the end of the frame.
        GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }

    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected)
    {
        yield return new WaitForEndOfFrame();

        // Events from other buildings are ignored. Selecting the training building removes the
        // arrow and resumes, while deselecting it sends the tutorial back to stage 1.
        if (_building == cachedTraining)
        {
            if (_isSelected)
                GameFSM.tutorialHelper.EndArrowAndResume();
            else
                ResetToSafeState();
        }
    }

    private void OnFacebookWindowClose()
    {
        CityHud.Instance.facebookWindow.OnClose -= OnFacebookWindowClose;

        Skip();
    }

    /// <summary>
    /// The handler must be removed before stage 1 runs again, because stage 1 subscribes
    /// SelectedBuildingHandler once more and it would otherwise be attached twice.
    /// </summary>
    void ResetToSafeState()
    {
        cachedTraining.onSelectBuilding -= SelectedBuildingHandler;

        CurrentStage = 1;

        UpdateStages();
    }
        
    void GameFSM_SceneExit()
    {
        // This detaches itself and the Facebook close handler, so neither stays attached after the
        // scene exits.
        GameFSM.SceneExit-=GameFSM_SceneExit;
        CityHud.Instance.facebookWindow.OnClose-=OnFacebookWindowClose;
    }

    #endregion
}
