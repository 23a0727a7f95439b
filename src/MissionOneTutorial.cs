/*
 * Guides a new player to the first campaign mission. It waits for MapManager to be idle, shows a
 * dialog, and points a 3D arrow at the first mission on path 0. It then adds the needed resources
 * and points a UI arrow at the mission window's buy button. If SelectCombatGladiatorTutorial is
 * already done the tutorial is skipped; otherwise every unconsumed Init starts it. Stage 4 raises
 * FINISH and reports the end to EventTracker.
 */
using UnityEngine;

public class MissionOneTutorial : TutorialConsumableStage
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        if (consumed)
        {
            return;
        }
        else if (myManager.isTutorialDone<SelectCombatGladiatorTutorial>())
        {
            Skip();
        }
        else
        {
            this.StartTutorial(false);
        }
    }

    protected override void UpdateStages()
    {
        base.UpdateStages();

        switch (CurrentStage)
        {
            case 0:
                if (MapManager.Instance.IsIdle())
                {
                    Resume();
                }
                else
                {
                    // Passes an empty list while the map is busy, so no button is exempted. The
                    // state-change handler resumes once MapManager reports idle.
                    GameFSM.tutorialHelper.BlockUIButtons(new RebornButton[] { });
                    MapManager.Instance.Fsm.OnStateChange += MapManager_Instance_Fsm_OnStateChange;
                }
                break;

            case 1:
                RaiseEvent((uint)MissionOneTutorialEvents.SHOW_DIALOG);
                ShowDialog(-1, true);
                break;

            case 2:
                RaiseEvent((uint)MissionOneTutorialEvents.FIRST_MISSION_BUTTON_TUTORIAL_ARROW);
                CampaignMapMission firstMission = MapManager.Instance.paths[0].campaignMissions[0];
                CameraBehaviour.Instance.GoTo(firstMission.transform.position, 0.2f, true, 1.0f);

                GameFSM.tutorialHelper.ShowArrow3D(firstMission.gameObject, this, 3.0f, false, false);
                // Replaces the empty block list with one holding only the first mission's button,
                // whose click handler advances the stage.
                GameFSM.tutorialHelper.BlockUIButtons(new RebornButton[] { firstMission.uiBtn.btn });
                firstMission.uiBtn.btn.OnClickEvent += SelectedArrowHandler;
                break;

            case 3:
                RaiseEvent((uint)MissionOneTutorialEvents.BUY_BUTTON_TUTORIAL_ARROW);
                // Passes the mission window's listed costs to AddNeededResources before the arrow
                // points at the buy button.
                AddNeededResources(MapHud.Instance.campaignMissionWindow.costButton.Costs);

                GameFSM.tutorialHelper.ShowArrowUI(MapHud.Instance.campaignMissionWindow.costButton.buyButton, this, 0f);
                break;

            case 4:
                RaiseEvent((uint)MissionOneTutorialEvents.FINISH);
                // GetType().ToString() gives the runtime class name, and CurrentStage is 4 at this
                // point.
                EventTracker.Instance.TutorialEndEvent(this.GetType().ToString(), CurrentStage);
                break;
        }

    }

    private void SelectedArrowHandler(GameObject _obj)
    {
        // Unhooks from the same button hooked in stage 2, path 0 mission 0, so a repeat click
        // cannot advance another stage.
        MapManager.Instance.paths[0].campaignMissions[0].uiBtn.btn.OnClickEvent -= SelectedArrowHandler;

        GameFSM.tutorialHelper.EndArrowAndResume();
    }

    private void MapManager_Instance_Fsm_OnStateChange(FSM.FSMState _oldState, FSM.FSMState _newState)
    {
        // Each FSM state change triggers this check. Only a change that leaves the map idle
        // unsubscribes the handler and resumes.
        bool comprobation = MapManager.Instance.IsIdle();
        if (comprobation)
        {
            MapManager.Instance.Fsm.OnStateChange -= MapManager_Instance_Fsm_OnStateChange;

            Resume();
        }
    }
}
