using System;

public class HireMoreGladiatorsTutorial : CityTutorial
{
	public HireMoreGladiatorsTutorial()
	{
	}

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		if (this.consumed)
		{
			return;
		}
		// Players with more than one fighter are skipped for good.
		if (GameFSM.gameData.fighters.Count > 1)
		{
			this.Skip();
			return;
		}
		// Starts only after a lost fight that was not a surrender; with no recorded combat nothing
		// happens (the serializer's empty result names no winner).
		if (GameFSM.Instance.combatState.lastCombatResult != null && GameFSM.Instance.combatState.lastCombatResult.winner != null && !GameFSM.Instance.combatState.lastCombatResult.IAmTheWinner() && !GameFSM.Instance.combatState.lastCombatResult.surrender)
		{
			this.StartTutorial(false);
		}
	}

	protected override void UpdateStages()
	{
		switch (this.CurrentStage)
		{
		case 0:
			GFFWindow.CloseAll(null);
			this.ShowDialog(0, true);
			break;
		case 1:
			this.EndTutorialModule(false, true, new Type[0]);
			break;
		}
	}
}
