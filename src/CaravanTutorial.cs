/*
 * Decides at load whether the caravan tutorial is skipped, started or left waiting. Once started,
 * it shows a single dialog and then raises its FINISH event to end.
 */
using UnityEngine;

public class CaravanTutorial : TutorialConsumableStage
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (consumed == false)
        {
            int[] buildingLevels = GameFSM.gameData.GetBuildingLevels(MapManager.Instance.generateAndUnlockPathsState.caravan.GetOriginalPrefabName());
            // Any recorded level for the caravan building means the player already has it, so the
            // tutorial is skipped. A null or empty array falls through to the start check below.
            if (buildingLevels != null && buildingLevels.Length != 0)
            {
                Skip();
            }
            else if (((CampaignMissionButton)MapManager.Instance.paths[0].campaignMissions[MapManager.Instance.paths[0].campaignMissions.Length - 1].uiBtn).leftStarImg.gameObject.activeInHierarchy && (MapManager.Instance.paths[1].isUnlocked == false))
            {
                // Starts only when the left star image of the last mission on the first path is
                // showing and the second path is still locked. Otherwise the tutorial stays
                // unconsumed and does not start.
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
                ShowDialog(0, true);
                break;

            case 1:
                RaiseEvent((uint)CaravanTutorialEvents.FINISH);
                EndTutorialModule(false);
                break;
        }
    }
}
