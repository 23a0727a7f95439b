/*
 * Guides the player through placing a first gladiator and entering combat. On a fresh run, Init
 * hides the record and AR buttons and starts the tutorial. Stage 0 waits for the HUD to reach the
 * fighter-placement state. Stage 1 points at the first fighter entry, and stage 2 blocks UI
 * buttons until a fighter is added. Stage 3 points at the to-combat button. Stage 4 ends the
 * module once the combat machine reaches the results state.
 */
using UnityEngine;

public class SelectCombatGladiatorTutorial : TutorialConsumableStage
{
	public NewCombatHud combatHud;

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData,_t);

		if(!consumed)
		{
			combatHud = FindObjectOfType<NewCombatHud>();

			// These buttons are hidden only when the tutorial has not been consumed.
			combatHud.placeFightersState.recordCombatButton.gameObject.SetActive(false);
			combatHud.placeFightersState.arButton.gameObject.SetActive(false);
			StartTutorial (false);
		}
	}
	
	protected override void UpdateStages ()
	{
		switch (CurrentStage)
		{
			case 0:
				combatHud.Fsm.OnStateChange += HandleOnStateChange;
				break;
			case 1:
				ShowDialog();
				// This needs at least one entry in fightersScroll.
				GameFSM.tutorialHelper.ShowArrowUI(combatHud.placeFightersState.fightersScroll [0].button, this);
				break;
			case 2:
				RaiseEvent(1);
				ShowDialog();
				// UI and auto buttons are blocked so that only fighter placement can advance stage
				// 2.
				GameFSM.tutorialHelper.BlockUIButtons();
				GameFSM.tutorialHelper.DisableAutoButton();
				CombatManager.Instance.OnFighterAdded += HandleOnFighterAdded;
				break;
			case 3:
				RaiseEvent(2);
				ShowDialog();
				GameFSM.tutorialHelper.ShowArrowUI(combatHud.placeFightersState.toCombatButton, this);
				break;
			case 4:
				RaiseEvent(3);
				GameFSM.tutorialHelper.CleanText ();
				// The tutorial ends only on a change into the results state; other state changes
				// are ignored.
				CombatManager.Instance.Fsm.OnStateChange += (FSM.FSMState _oldState, FSM.FSMState _newState) => 
				{
					if(_newState == CombatManager.Instance.shwoingResultsState)
						EndTutorialModule (false, true, typeof (MissionOneTutorial), typeof (GoToMapTutorial), typeof (SelectCombatGladiatorTutorial));
				};

				break;
				
		}
	}
	
	void HandleOnStateChange (FSM.FSMState _oldState, FSM.FSMState _newState)
	{
		if (_newState == combatHud.placeFightersState)
		{
			combatHud.Fsm.OnStateChange -= HandleOnStateChange;
			Resume();
		}
	}
	
	void HandleOnFighterAdded (AbstractFighter _fighter, bool _isPlayer)
	{
		// Any added fighter advances the tutorial, whether or not it belongs to the player.
		Resume();
		CombatManager.Instance.OnFighterAdded -= HandleOnFighterAdded;
	}

	private void dui (FSM.FSMState _oldState, FSM.FSMState _newState)
	{
		if(_newState == CombatManager.Instance.shwoingResultsState)
			EndTutorialModule (false, true, typeof (MissionOneTutorial), typeof (GoToMapTutorial), typeof (SelectCombatGladiatorTutorial));
	}
}
