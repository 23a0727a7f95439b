/*
 * Guides the player to the build button and then to a construction tab, starting once the
 * headquarters reaches cityLvlForTutorial and skipping if a heroes residence already exists. If
 * the level is still too low at Init, the module listens for building level-ups until the scene
 * exits.
 */
using System;

public class HeroesTutorialShowBuilding : CityTutorial
{
	public int cityLvlForTutorial;

	public int buildingConstructionTab;

	public HeroesTutorialShowBuilding()
	{
	}

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		if (this.consumed)
		{
			return;
		}
		bool started = false;
		int userLevel = GameFSM.userSaveGame.user.GetLevel(false);
		int hqLevel = GameFSM.gameData.GetHqLevel();
		// The residence check comes before the level check, so an existing residence skips the
		// module even at a qualifying level.
		if (CityManager.Instance.FindBuilding(UniqueBuildingTypes.HEROES_RESIDENCE) != null)
		{
			this.Skip();
			return;
		}
		if (hqLevel >= this.cityLvlForTutorial)
		{
			started = true;
			this.StartTutorial(false);
		}
		if (!started)
		{
			GameFSM.SceneExit += new Action(this.GameFSM_SceneExit);
			CityManager.Instance.OnBuildingLevelUp += new CityManager.BuildingHandler(this.HandleOnHqLevelUp);
		}
	}

	protected override void UpdateStages()
	{
		switch (this.CurrentStage)
		{
		case 0:
			this.RaiseEvent(0);
			GFFWindow.CloseAll(null);
			this.ShowDialog(-1, true);
			break;
		case 1:
			this.RaiseEvent(1);
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildButton, this, 0f);
			break;
		case 2:
			this.RaiseEvent(2);
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.constructionWindow.buttons[this.buildingConstructionTab], this, 0f);
			this.EndTutorialModule(false, true, new Type[0]);
			break;
		}
	}

	private void GameFSM_SceneExit()
	{
		GameFSM.SceneExit -= new Action(this.GameFSM_SceneExit);
		// CityManager may already be gone when the scene exits, so its handler is detached only if
		// an instance exists.
		if (CityManager.Instance != null)
		{
			CityManager.Instance.OnBuildingLevelUp -= new CityManager.BuildingHandler(this.HandleOnHqLevelUp);
		}
	}

	private void HandleOnHqLevelUp(Building _building)
	{
		// Matches only the exact level: with cityLvlForTutorial 5, a level-up to 5 starts it and
		// one to 6 does not.
		if (_building.GetOriginalPrefabName() == "Headquarters" && _building.GetLevel() == this.cityLvlForTutorial)
		{
			this.StartTutorial(false);
		}
	}
}
