/*
 * Runs a staged tutorial that walks the player through hiring a first gladiator. The player
 * selects the gladiator residence, opens the hiring window, buys with hard coin, opens the result,
 * and hires the fighter from the presentation window. UpdateStages sets up each stage by showing
 * an arrow or dialog and subscribing to a UI or building event. The matching handler then calls
 * Resume or GoToStage to move on, and later stages unsubscribe the handlers that earlier stages
 * added. ResetToSafeState removes those subscriptions and restarts from stage 1 whenever the
 * player backs out. A player who already owns fighters jumps straight to the final stage.
 */
using System.Collections;
using UnityEngine;

public partial class StatueTutorial : BuildingsCompletedTutorial
{
    /// <summary>
    /// Statue whose owned count TutorialBegin resets to zero.
    /// </summary>
    public StatueSO statueToOpen;

    /// <summary>
    /// Static and assigned once, so every achievement report in stage 12 reuses the same delegate.
    /// </summary>
    static System.Action<bool> reportProgressCallback;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (consumed)
        {
            return;
        }

        // Once MissionOneTutorial is done this one is skipped, so the map button is only hidden
        // while the tutorial can still run.
        if (myManager.isTutorialDone<MissionOneTutorial>())
        {
            Skip();
            return;
        }

        CityHud.Instance.mapButton.gameObject.SetActive(false);
    }

    public override void TutorialBegin()
    {
        CityManager.Instance.UnselectBuilding();

        // Later stages and the selection handlers compare against and subscribe to this building,
        // so it must be found before any stage runs.
        gladiatorResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);

        if (GameFSM.gameData.GetOwnedStatues(statueToOpen) != 0u)
        {
            GameFSM.gameData.SetStatues(statueToOpen, 0u);
        }
        base.TutorialBegin();
    }


    protected override void UpdateStages()
    {
        if (consumed)
        {
            return;
        }

        switch (CurrentStage)
        {
            case 0:
                GFFWindow.CloseAll();

                CityManager.Instance.UnselectBuilding();

                // Players who already own fighters go straight to stage 12, which is run at once
                // through the recursive call.
                if (GameFSM.gameData.fighters != null && GameFSM.gameData.fighters.Count > 0)
                {
                    CurrentStage = 12;
                    UpdateStages();
                }
                else
                {
                    ShowDialog(0);
                }

                break;
            case 1:
                CityHud.Instance.gladiatorHiringWindow.scroll.enabled = false;
                CityManager.Instance.UnselectBuilding();

                RaiseEvent(1);
                var residenceObject = CityManager.Instance.FindBuilding(buildingsToWatch[0].GetOriginalPrefabName())
                    .gameObject;
                GameFSM.tutorialHelper.ShowArrow3D(residenceObject, this, 0.0f, true, false);
                // ResetToSafeState always unsubscribes this handler before returning here, so
                // re-entering stage 1 never leaves two subscriptions.
                gladiatorResidence.onSelectBuilding += SelectedBuildingHandler;
                CityManager.Instance.UnselectBuilding();
                CityHud.Instance.buildingSelectedButtons.Close();

                break;
            case 2:
                RaiseEvent(2);
                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.hireGladiatorButton,
                    this, 75.0f);
                // Opening the hiring window resumes the tutorial and advances it to stage 3.
                CityHud.Instance.gladiatorHiringWindow.OnInitialize += Resume;

                break;
            case 3:
                RaiseEvent(3);
                // Selection no longer drives the tutorial once the window is open; from now on,
                // closing the window resets to stage 1 instead.
                gladiatorResidence.onSelectBuilding -= SelectedBuildingHandler;
                CityHud.Instance.gladiatorHiringWindow.OnClose += ResetToSafeState;

                break;
            case 4:
                // Removed here so that reinitialising the window later cannot advance the tutorial
                // by accident.
                CityHud.Instance.gladiatorHiringWindow.OnInitialize -= Resume;
                ShowDialog(1);
                break;
            case 5:
                RaiseEvent(4);
                Resume();

                break;
            case 6:
                RaiseEvent(5);
                CityHud.Instance.gladiatorHiringWindow.OnClose -= ResetToSafeState;

                var totalHardCost = CityHud.Instance.gladiatorHiringWindow.hardButton.TotalHardCost;
                // The balance is topped up to exactly the cost when short, e.g. 30 coins against a
                // cost of 50 gives -20, so 20 are added and the purchase can always go ahead.
                var balanceAfterCost = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN) - totalHardCost;
                if (balanceAfterCost < 0)
                {
                    GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, Mathf.Abs(balanceAfterCost));
                }

                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.gladiatorHiringWindow.hardButton.buyHardButton,
                    this);

                break;
            case 7:
                RaiseEvent(6);
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.gladiatorHiringWindow.openButton,
                    this);

                break;
            case 8:
                RaiseEvent(7);

                CityHud.Instance.gladiatorHiringWindow.scroll.enabled = true;
                // The tutorial waits until the presentation window's state machine enters
                // addOrRetireState before resuming to stage 9.
                CityHud.Instance.gladiatorPresentationWindow.Fsm.OnStateChange +=
                    CityHud_Instance_gladiatorPresentationWindow_Fsm_OnStateChange;

                break;
            case 9:
                RaiseEvent(8);
                GameFSM.tutorialHelper.ShowArrowUI(
                    CityHud.Instance.gladiatorPresentationWindow.addOrRetireState.hireFighterButton,
                    this);

                break;
            case 10:
                // Opening the fighter window jumps to stage 12 through OnOpenGladiatorWindow.
                CityHud.Instance.FighterWindow.OnOpen += OnOpenGladiatorWindow;
                break;
            case 12:
                GFFWindow.CloseAll();

                if (Social.localUser.authenticated)
                {
                    string achievementId = "YOUR_ACHIEVEMENT_ID";
                    double progress = 100;
                    if (reportProgressCallback == null)
                    {
                        reportProgressCallback = OnReportProgress;
                    }

                    // Reports 100 progress on the achievement, but only when the local user is
                    // authenticated.
                    Social.ReportProgress(achievementId, progress, reportProgressCallback);
                }

                EndTutorialModule();
                break;
        }

    }

    void CityHud_Instance_gladiatorPresentationWindow_OnClose()
    {
        CityHud.Instance.gladiatorPresentationWindow.OnClose -=
            CityHud_Instance_gladiatorPresentationWindow_OnClose;

        GameFSM.Instance.StartCoroutine(DelayedResume());
    }


    void OnOpenGladiatorWindow()
    {
        CityHud.Instance.FighterWindow.OnOpen -= OnOpenGladiatorWindow;

        GoToStage(12);
    }

    IEnumerator DelayedResume()
    {
        yield return new WaitForEndOfFrame();


        Resume();
    }

    void CityHud_Instance_gladiatorPresentationWindow_Fsm_OnStateChange(FSM.FSMState _oldState,
        FSM.FSMState _newState)
    {
        if (_newState != CityHud.Instance.gladiatorPresentationWindow.addOrRetireState)
        {
            return;
        }

        CityHud.Instance.gladiatorPresentationWindow.Fsm.OnStateChange -=
            CityHud_Instance_gladiatorPresentationWindow_Fsm_OnStateChange;

        Resume();
    }

    void CityHud_Instance_mapButton_OnClickEvent(GameObject _source)
    {
        CityHud.Instance.mapButton.OnClickEvent -= CityHud_Instance_mapButton_OnClickEvent;
    }

    protected void SelectedBuildingHandler(Building _building, bool _isSelected)
    {
        GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }


    /// <summary>
    /// The wait lets the selection change settle for the current frame before the handler reacts.
    /// Events for any other building are ignored. Deselecting the residence restarts from stage 1,
    /// while selecting it clears the arrow and resumes into stage 2.
    /// </summary>
    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected)
    {
        yield return new WaitForEndOfFrame();

        if (_building !=
            gladiatorResidence
           )
        {
            yield break;
        }

        if (!_isSelected)
        {
            ResetToSafeState();
        }
        else
        {
            GameFSM.tutorialHelper.EndArrowAndResume();

        }
    }

    /// <summary>
    /// All three subscriptions are removed before stage 1 adds them back, so repeated resets never
    /// stack duplicate handlers.
    /// </summary>
    void ResetToSafeState()
    {
        if (gladiatorResidence.IsSelected())
        {
            CityManager.Instance.UnselectBuilding();
        }

        gladiatorResidence.onSelectBuilding -= SelectedBuildingHandler;
        CityHud.Instance.gladiatorHiringWindow.OnClose -= ResetToSafeState;
        CityHud.Instance.gladiatorHiringWindow.OnInitialize -= Resume;

        CurrentStage = 1;
        UpdateStages();
    }

    static void OnReportProgress(bool success)
    {
    }
}
