/*
 * Guides the player through using one active skill in combat. Stage 0 points a UI arrow at the
 * reborn button of the skill matching skillToActive. Stage 1 points a 3D arrow at the first player
 * fighter and waits for that skill to be applied or cancelled. A cancel sends the flow back to
 * stage 0 and an apply resumes it; each handler removes both subscriptions first, so neither fires
 * twice. Stage 2 clears the text and arrow and ends the module.
 */
using UnityEngine;

public class AddHealthTutorial : TutorialConsumableStage
{
    public ActiveSkillSO skillToActive;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);
    }

    protected override void UpdateStages()
    {
        int state = CurrentStage;
        switch (state)
        {
            case 0:
                // Turns off autoStepsIncrease on the turns manager; nothing in this class sets it
                // back.
                CombatManager.Instance.TurnsManager.autoStepsIncrease = false;
                ShowDialog(0, true);

                RebornButton button = null;
                SkillCombatInfo[] lskci = GameObject.FindObjectsOfType<SkillCombatInfo>();
                foreach (SkillCombatInfo skci in lskci)
                {
                    if (skci.Skill == skillToActive)
                    {
                        button = skci.rebornButton;

                        break;
                    }
                }

                // If no SkillCombatInfo in the scene holds skillToActive, button is still null
                // when it is passed here.
                GameFSM.tutorialHelper.ShowArrowUI(button, this, 50);
                break;
            case 1:
                ShowDialog(1, true);

                GameFSM.tutorialHelper.ShowArrow3D(CombatManager.Instance.GetFighters(true)[0].gameObject);

                // Both handlers are added here and removed by whichever fires first, so entering
                // stage 1 again after a cancel leaves one subscription of each.
                CombatManager.Instance.SkillsManager.OnSkillApplied += HandleOnSkillApplied;
                CombatManager.Instance.SkillsManager.OnSkillCancelled += HandleOnSkillCancelled;
                break;

            case 2:
                GameFSM.tutorialHelper.CleanText();

                GameFSM.tutorialHelper.EndArrowAndResume();

                EndTutorialModule(false, true);
                break;
        }
    }

    private void HandleOnSkillCancelled (SkillScriptableObject _skill, ActionController _action)
    {
        CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
        CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;

        GoToStage(0);
    }

    private void HandleOnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
    {
        CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
        CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;

        Resume();
    }
}
