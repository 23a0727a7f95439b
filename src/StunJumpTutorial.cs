/*
 * Teaches an active skill during combat. Stage 0 shows a dialog and points at the button of
 * skillToActive, and stage 1 points at the first fighter in the list. Stage 1 then waits for the
 * skill to be applied or cancelled. An applied skill resumes to stage 2, which clears the text and
 * ends. A cancelled skill returns to stage 0 so that the skill is chosen again.
 */
using UnityEngine;

public class StunJumpTutorial : TutorialConsumableStage
{
	public NewCombatHud combatHud;

	public ActiveSkillSO skillToActive;

	public override void StartTutorial (bool _skipQueue = false)
	{
		// combatHud is only looked up when LoadBaseMatch returns a match; otherwise it keeps its
		// current value.
		if (CombatManager.Instance.MatchSnapshot.LoadBaseMatch<BaseMatch>() != null)
		{
			combatHud = FindObjectOfType<NewCombatHud>();
		}

		base.StartTutorial (_skipQueue);
	}

	protected override void UpdateStages ()
	{
		switch (CurrentStage)
		{
			case 0:
				ShowDialog(0);
				RebornButton skill = null;
				// If no SkillCombatInfo matches, skill stays null and null is passed to
				// ShowArrowUI.
				foreach (var button in FindObjectsOfType<SkillCombatInfo>())
				{
					if (button.Skill == skillToActive)
					{
						skill = button.rebornButton;
						break;
					};
				}
				GameFSM.tutorialHelper.ShowArrowUI(skill, this, 75f);
				break;
			case 1:
				ShowDialog(1);
				GameFSM.tutorialHelper.ShowArrow3D(CombatManager.Instance.GetFighters(false, null, false, false)[0].gameObject);
				// Both events are hooked together, and each handler removes both so that only the
				// first outcome counts.
				CombatManager.Instance.SkillsManager.OnSkillApplied += HandleOnSkillApplied;
				CombatManager.Instance.SkillsManager.OnSkillCancelled += HandleOnSkillCancelled;
				break;
			case 2:
				GameFSM.tutorialHelper.CleanText();
				GameFSM.tutorialHelper.EndArrowAndResume();
				EndTutorialModule();
				break;
		}
	}

	#region SkillEvents
	private void HandleOnSkillApplied (SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
	{
		CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
		CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
		Resume();
	}

	private void HandleOnSkillCancelled (SkillScriptableObject _skill, ActionController _action)
	{
		CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
		CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
		// Going back to stage 0 shows the skill arrow again, and stage 1 will resubscribe both
		// handlers.
		GoToStage(0);
	}
	#endregion

	void HandleOnStateChange (FSM.FSMState _oldState, FSM.FSMState _newState)
	{
		if (_newState == combatHud.combatState)
		{
			combatHud.Fsm.OnStateChange -= HandleOnStateChange;
			Resume ();
		}
	}

}
