/*
 * Shows one dialog once LevelUpTutorial is done, then raises FINISH and ends the module.
 */
using UnityEngine;

public class DialogAfterLevelUpTutorial : TutorialConsumableStage
{
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
        // Both conditions are checked on each Init, so a load that comes before LevelUpTutorial is
        // done leaves this tutorial unstarted.
        if (consumed == false && myManager.isTutorialDone<LevelUpTutorial>() == true)
        {
            StartTutorial(false);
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
                RaiseEvent((uint)DialogAfterLevelUpTutorialEvents.FINISH);
                EndTutorialModule(false);
                break;
        }
    }
}
