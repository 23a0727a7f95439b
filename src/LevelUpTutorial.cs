using System.Collections;
using Reborn.TaskManaging;
using UnityEngine;

/// <summary>
/// The tutorial stage that teaches levelling a gladiator up; other stages wait until it is done.
/// Leads a non-hero fighter who can level up, with a training building free for him, from the
/// residence to his window, his level up, and the choice of his new skill.
/// </summary>
public class LevelUpTutorial : CityTutorial
{
    public Building cachedResidence;
    public CityFighter cachedFighter;
    public TrainingBuilding cachedTraining;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (!consumed)
        {
            if (SearchValidFighter())
            {
                StartTutorial();
            }
            else
            {
                // No training building takes him yet: the tutorial waits for a building's build or
                // upgrade to finish.
                TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
                TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskComplete;
            }
        }
    }

    /// <summary>
    /// Caches the first non-hero fighter who can level up and a training building that can level
    /// him up now; false when there is none.
    /// </summary>
    private bool SearchValidFighter()
    {
        cachedResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        if (cachedResidence == null)
            return false;

        foreach (CityFighter fighter in CityManager.Instance.GetAllFighters())
        {
            if (fighter.Data.type == FighterTypes.HERO || !fighter.Data.CanLevelUp())
                continue;

            foreach (TrainingBuilding training in CityManager.Instance.GetEntitiesOfType<TrainingBuilding>())
            {
                if (training.CanDoAction(fighter, "PROMOTE_WINDOW", false).canDoAction)
                {
                    cachedFighter = fighter;
                    cachedTraining = training;
                    return true;
                }
            }
        }

        return false;
    }

    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (_task.type == TaskTypes.UPGRADE && _task.GetTarget() is TrainingBuilding && SearchValidFighter())
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskComplete;
            StartTutorial();
        }
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            case 0:
                // A city level-up window that is still open delays the dialog until it closes.
                if (CityHud.Instance.levelUpWindow.IsOpened && !CityHud.Instance.levelUpWindow.IsClosing)
                {
                    CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
                }
                else
                {
                    GFFWindow.CloseAll();
                    ShowDialog(-1, true);
                }
                break;
            case 1:
                RaiseEvent(1);
                CityManager.Instance.UnselectBuilding();
                CameraBehaviour.Instance.GoTo(cachedResidence.transform.position, 0.5f);
                GameFSM.tutorialHelper.ShowArrow3D(cachedResidence.gameObject, this);
                cachedResidence.onSelectBuilding += SelectedBuildingHandler;
                break;
            case 2:
                RaiseEvent(2);
                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);
                CityHud.Instance.userFightersWindow.OnInitialize += Resume;
                break;
            case 3:
                RaiseEvent(3);
                cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
                break;
            case 4:
                CityHud.Instance.userFightersWindow.OnInitialize -= Resume;
                foreach (AvailableGladiatorInfo info in CityHud.Instance.userFightersWindow.gladiatorsInfoArray)
                {
                    if (info.fighter != null && info.fighter.Data == cachedFighter.Data)
                    {
                        GameFSM.tutorialHelper.ShowArrowUI(info.btn, this, 75);
                        break;
                    }
                }
                break;
            case 5:
                RaiseEvent(4);
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.FighterWindow.fighterView.fighterView.promoteBtn, this, 75);
                break;
            case 6:
                RaiseEvent(5);
                // The level up's cost is granted if the player lacks it.
                AddNeededResources(cachedTraining.GetLevelingUpCost(cachedFighter, 0));
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.FighterWindow.promoteView.promoteView.multiResourcesButtonInstance.buyButton, this, 75);
                break;
            case 7:
                RaiseEvent(6);
                // The level up runs its time; the skills to choose from show when it ends.
                CityHud.Instance.skillSelectionWindow.OnOpen += HandleOnSkillsOpen;
                break;
            case 8:
                CityHud.Instance.skillSelectionWindow.OnOpen -= HandleOnSkillsOpen;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.skillSelectionWindow.skillInfoCopies[0].selectButton, this, 75);
                break;
            case 9:
                RaiseEvent(7);
                // The chosen skill is the fighter's once the window closes.
                CityHud.Instance.skillSelectionWindow.OnClose += Resume;
                break;
            case 10:
                CityHud.Instance.skillSelectionWindow.OnClose -= Resume;
                GFFWindow.CloseAll();
                ShowDialog(-1, true);
                break;
            case 11:
                RaiseEvent(8);
                EndTutorialModule(false, true);
                break;
        }
    }

    /// <summary>
    /// The window fills its skills after it opens, so the arrow waits for the end of the frame.
    /// </summary>
    private void HandleOnSkillsOpen()
    {
        GameFSM.Instance.StartCoroutine(DelayedResume());
    }

    private IEnumerator DelayedResume()
    {
        yield return new WaitForEndOfFrame();
        Resume();
    }

    protected void SelectedBuildingHandler(Building _building, bool _isSelected)
    {
        GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }

    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected)
    {
        yield return new WaitForEndOfFrame();
        if (_building == cachedResidence)
        {
            if (_isSelected)
            {
                GameFSM.tutorialHelper.EndArrowAndResume();
            }
            else
            {
                // Deselecting the residence before stage 3 sends the player back to the step that
                // points at it.
                cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
                GoToStage(1);
            }
        }
    }

    private void HandleLevelUpOnClosed()
    {
        CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
        GoToStage(0);
    }
}
