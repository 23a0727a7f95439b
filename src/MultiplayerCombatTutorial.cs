/*
 * Runs a tutorial during multiplayer event setup, the first time no stored data exists for the
 * LeagueEvent. Init starts it only when the match type is MULTIPLAYER_EVENT_CONFIG. Stage 0 shows
 * the intro and watches fighters being added or removed. It keeps the save button disabled until
 * enough fighters are placed. Stage 1 then points at the save button, and stage 2 raises event 2
 * and ends.
 */
using UnityEngine;

public class MultiplayerCombatTutorial : TutorialConsumableStage
{
	public NewCombatHud combatHud;

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData,_t);
		
		// The event is loaded only so its name can be used for the stored-data lookup.
		LeagueEvent dummyData = MultiplayerEvent.LoadEvent<LeagueEvent>("LeagueEvent");

		consumed = false;

		if(!consumed)
		{
			MultiplayerEventData storedData = GameFSM.gameData.SearchMultiplayerEvent(dummyData.GetName());
			if(storedData == null)
			{
				combatHud = FindObjectOfType<NewCombatHud>();

				if(CombatManager.Instance.MatchSnapshot.type == MatchTypes.MULTIPLAYER_EVENT_CONFIG)
				{
					StartTutorial(false);
					GameFSM.SceneExit += GameFSM_SceneExit;
				}
			}
		}
	}
	
	protected override void UpdateStages ()
	{
		switch (CurrentStage)
		{
			case 0:
				GFFWindow.CloseAll(null);
				ShowDialog(0); // Introduction para anunciar el objetivo del tutorial.
				
				combatHud.multiplayerEventConfigState.OnFightersReady += DiableSaveButton;
				CombatManager.Instance.OnFighterAdded += CheckFighterForContinue;
				CombatManager.Instance.OnFighterRemoved += CheckFighterForContinue;
				
			break;
			case 1:
				GameFSM.tutorialHelper.ShowArrowUI(combatHud.multiplayerEventConfigState.saveConfigButton.GetComponent<RebornButton>(), this);
				break;
			case 2:
				RaiseEvent(2);
				EndTutorialModule();
				break;
		}
	}	
	

	public void CheckFighterForContinue(AbstractFighter _fighter, bool _isPlayer)
	{
		AbstractFighter[] fighters =  CombatManager.Instance.GetFighters (true);
		
		// Resumes when the placed count equals the owned count or reaches 3. With 5 owned fighters
		// it resumes at 3 placed, and with 2 owned it resumes at 2.
		if (fighters.Length == GameFSM.gameData.fighters.Count || fighters.Length == 3)
		{
			combatHud.multiplayerEventConfigState.OnFightersReady -= DiableSaveButton;
			CombatManager.Instance.OnFighterAdded -= CheckFighterForContinue;
			CombatManager.Instance.OnFighterRemoved -= CheckFighterForContinue;
			Resume();
		}
	}
	
	public void DiableSaveButton ()
	{
		// Each fighters-ready event in stage 0 makes the save button non-interactive again.
		RebornButton btn = combatHud.multiplayerEventConfigState.saveConfigButton.GetComponent<RebornButton>();
		btn.interactable = false;
	}
	
	private void GameFSM_SceneExit()
	{
		GameFSM.SceneExit -= GameFSM_SceneExit;
	}
}
