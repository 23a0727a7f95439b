/*
 * Runs a city tutorial that walks the player through healing an injured, idle fighter at the
 * infirmary. Init starts it right away when an infirmary exists, is not upgrading and a suitable
 * fighter exists. If the infirmary is missing or upgrading, Init instead listens for task
 * completions, and HandleOnTaskComplete retries the same fighter search once an infirmary upgrade
 * finishes. UpdateStages then attaches, stage by stage, handlers for building selection,
 * infirmary-window initialisation and task events. Those handlers either call Resume or send the
 * flow back to stage 1. Stage 6 re-enables the building buttons, reports an achievement and ends
 * the module.
 */
using System.Collections;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ask the player to search a free gladiator and heal it.
/// </summary>
public partial class HealGladiatorTutorial : CityTutorial
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        // The whole setup is skipped once the base class marks the tutorial as consumed.
        if (!consumed)
        {
            infirmaryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY);
            if (infirmaryBuilding != null)
            {
                // With an idle infirmary but no injured idle fighter, Init neither starts the
                // tutorial nor subscribes to task events.
                if (!infirmaryBuilding.IsUpgradeActive())
                {
                    fighterToHeal = SearchValidFighter();

                    if (fighterToHeal != null)
                    {
                        StartTutorial();
                    }
                }
                else
                {
                    // The same handler is attached to normal and quick completion, so finishing an
                    // infirmary upgrade either way retries the start.
                    TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
                    TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskComplete;
                }
            }
            else
            {
                TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
                TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskComplete;
            }
        }
    }

    /// <summary>
    /// Returns the first fighter, in GetAllFighters order, whose normalized health is below 1 and
    /// whose current action is NONE, or null if none match. For example, with fighters at 1.0 idle,
    /// 0.6 busy and 0.4 idle, the third is returned.
    /// </summary>
    private CityFighter SearchValidFighter()
    {
        CityFighter returnFighter = null;

        foreach (CityFighter actualGladiator in CityManager.Instance.GetAllFighters())
        {
            if (actualGladiator.Data.normalizedHealth < 1)
            {
                if (actualGladiator.GetCurrentAction() == TaskTypes.NONE )
                {
                    return actualGladiator;
                }
            }
        }

        return returnFighter;
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:

                // If a level-up window is still open and not already closing, the dialog waits.
                // HandleLevelUpOnClosed later jumps straight to stage 1, skipping the dialog and
                // the button blocking below.
                if (CityHud.Instance.levelUpWindow.IsOpened && !CityHud.Instance.levelUpWindow.IsClosing)
                {
                    CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
                }
                else
                {
                    GameFSM.tutorialHelper.BlockAllButtons();
                    ShowDialog();
                }

                break;

            case 1:

                RaiseEvent(1);
                CityManager.Instance.UnselectBuilding();
                CameraBehaviour.Instance.GoTo(infirmaryBuilding.gameObject.transform.position, 0.2f, true, 0.5f);
                
                GameFSM.tutorialHelper.ShowArrow3D(infirmaryBuilding.gameObject, this, 2, true, false);             
                // Selection changes go through SelectedBuildingHandler. Deselecting the infirmary
                // resets to this stage, and selecting it ends the arrow and resumes.
                infirmaryBuilding.onSelectBuilding += SelectedBuildingHandler;

                break;

            case 2:

                RaiseEvent(2);

                // Clears any exception set earlier, for example by HandleOnManualTask, before
                // pointing at the special button.
                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);
                // Initialising the infirmary window calls Resume. The subscription is removed in
                // stage 4 or by ResetToSafeState.
                CityHud.Instance.infirmaryWindow.OnInitialize += Resume;
             
                break;

            case 3:

                RaiseEvent(3);

                // The selection handler stays attached through stage 2, so deselecting before this
                // stage resets to stage 1.
                infirmaryBuilding.onSelectBuilding -= SelectedBuildingHandler;
                
                break;

            case 4:

                CityHud.Instance.infirmaryWindow.OnInitialize -= Resume;

                // Both casts assume the window's list has at least one entry and that its first
                // entry is both an infirmary info and an action info. An empty list or any other
                // entry type throws here.
                AddNeededResources(new GFFResourcesCollection(
                    ResourceTypes.GOLD,
                    ((GFFGladiatorInfirmaryInfo)CityHud.Instance.infirmaryWindow.gladiatorListInfo[0]).goldCost    
                    ));

                GameFSM.tutorialHelper.ShowArrowUI(((GFFGladiatorActionInfo)CityHud.Instance.infirmaryWindow.gladiatorListInfo[0]).actionButton, this, 75);

                break;

            case 5:

                RaiseEvent(4);

                // The window is closed before waiting, so the player returns to the city view for
                // the next step.
                if (CityHud.Instance.infirmaryWindow.IsOpened)
                {
                    CityHud.Instance.infirmaryWindow.Close();
                }

                SegmentABWhenBuild(UniqueBuildingTypes.INFIRMARY);

                // HandleOnTask does not check the task type or target, so the first
                // quick-complete, manual or completed task event from any task ends this stage.
                TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTask;
                TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTask;
                TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTask;

                break;

            case 6:

                // Undoes the disabling done in ShowArrowAsync. The cancel button is enabled here
                // as well, although ShowArrowAsync never disables it.
                CityHud.Instance.buildingSelectedButtons.infoButton.interactable = true;
                CityHud.Instance.buildingSelectedButtons.specialButton.interactable = true;
                CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = true;
                CityHud.Instance.buildingSelectedButtons.hireGladiatorButton.interactable = true;
                CityHud.Instance.buildingSelectedButtons.cancelButton.interactable = true;

                RaiseEvent(5);
                
                // Progress is only reported for an authenticated local user, and the result
                // callback ignores success or failure.
                if (Social.localUser.authenticated)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, success => {});
                }

                EndTutorialModule();

                if (CityHud.Instance.infirmaryWindow.IsOpened)
                {
                    CityHud.Instance.infirmaryWindow.Close();
                }

                break;
        }
    }

    /// <summary>
    /// When an upgrade task targets the infirmary, it detaches itself and sets the helper exception
    /// to that building. The building is looked up first if it has not been found yet.
    /// </summary>
    private void HandleOnManualTask(Task<TaskTypes> _task)
    {
        if (infirmaryBuilding == null)
            infirmaryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY);

        if (_task.type == TaskTypes.UPGRADE)
        {
            if (_task.GetTarget() == infirmaryBuilding)
            {
                TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnManualTask;
                GameFSM.tutorialHelper.exception = infirmaryBuilding;
            }
        }
    }

    private void SegmentABWhenBuild(UniqueBuildingTypes uniqueBuildingTypes)
    {
        // When the remote FreeButton setting is off, or the hard-coin cost is above zero, the
        // tutorial resumes immediately. A zero cost instead runs the extra step that points at the
        // buy-hard button.
        if (RemoteSettingsController.Instance.LiveSettings.FreeButton)
        {
            if (CityHud.Instance.buildingSelectedButtons.hardCoinButton.TotalHardCost > 0)
            {
                Resume();
            }
            else
            {
                Tutorial.Instance.StartCoroutine(SegmentABWhenBuildAsync(uniqueBuildingTypes));
            }
        }
        else
        {
            Resume();
        }
    }

    private IEnumerator SegmentABWhenBuildAsync(UniqueBuildingTypes uniqueBuildingTypes)
    {
        // Waiting until the end of the frame lets current UI and selection updates settle before
        // the camera moves and the building is unselected.
        yield return new WaitForEndOfFrame();
        CameraBehaviour.Instance.GoTo(infirmaryBuilding.transform.position, 0.5f, false);
        CityManager.Instance.UnselectBuilding();
        GameFSM.tutorialHelper.ShowArrow3D(infirmaryBuilding.gameObject, this, 2, true, false);
        infirmaryBuilding.onSelectBuilding += HandleOnTaskSegment;
    }

    private void HandleOnTaskSegment(Building building, bool check)
    {
        // Detaching first makes this a one-shot handler, so reselecting the infirmary does not
        // start the arrow coroutine again.
        building.onSelectBuilding -= HandleOnTaskSegment;
        Tutorial.Instance.StartCoroutine(ShowArrowAsync());
    }

    private IEnumerator ShowArrowAsync()
    {
        yield return new WaitForEndOfFrame();
        // Disables the other building buttons so the arrowed hard-coin button is the only action
        // left.
        CityHud.Instance.buildingSelectedButtons.infoButton.interactable = false;
        CityHud.Instance.buildingSelectedButtons.specialButton.interactable = false;
        CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = false;
        CityHud.Instance.buildingSelectedButtons.hireGladiatorButton.interactable = false;

        GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.hardCoinButton.buyHardButton, this, 75);
    }

    private void HandleOnTask(Task<TaskTypes> _task)
    {
        // Removes every stage-5 subscription so the handler runs once, even though it is attached
        // to three task events.
        if (infirmaryBuilding != null)
            infirmaryBuilding.onSelectBuilding -= HandleOnTaskSegment;
        TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTask;
        TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTask;
        TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTask;

        CityManager.Instance.UnselectBuilding();

        GameFSM.tutorialHelper.EndArrowAndResume();
        Resume();
    }	

    /// <summary>
    ///  Handles new events coming from the task manager.
    /// </summary>
    /// <param name="_task"> The task completed.</param>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.UPGRADE)
        {
            Building building = _task.GetTarget() as Building;
            // The infirmary is recognised by its original prefab name, and only upgrade tasks are
            // considered.
            if (building != null && building.GetOriginalPrefabName() == "Infirmary")
            {
                infirmaryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY);

                fighterToHeal = SearchValidFighter();

                if (fighterToHeal != null)
                {
                    StartTutorial();
                }
            }
        }
    }	

    protected void SelectedBuildingHandler(Building _building, bool _isSelected)
    {
        // The check is deferred through a coroutine on GameFSM so that it runs at the end of the
        // frame, after the selection change has been applied.
        GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }

    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected)
    {
        yield return new WaitForEndOfFrame();

        if (_building == infirmaryBuilding)
        {
            if (_isSelected)
            {
                GameFSM.tutorialHelper.EndArrowAndResume();
            }
            else
            {
                ResetToSafeState();
            }
        }
    }

    #region OTHER

    private void ResetToSafeState()
    {
        // Detaching before GoToStage(1) matters because stage 1 attaches SelectedBuildingHandler
        // again. Skipping this would leave it subscribed twice.
        infirmaryBuilding.onSelectBuilding -= SelectedBuildingHandler;
        CityHud.Instance.infirmaryWindow.OnInitialize -= Resume;
        // Deselecting the infirmary sends the player back to the stage that points at the
        // building, which attaches this handler again.
        GoToStage(1);
    }	

    private void HandleLevelUpOnClosed()
    {
        // One-shot: the handler removes itself so later closes of the level-up window do not
        // restart stage 1.
        CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
        GoToStage(1);
    }

    #endregion
}
