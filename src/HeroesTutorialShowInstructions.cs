/*
 * Waits, unless consumed, for the building with prefab name "HeroResidence" to level up. Then it
 * closes windows, resumes, and opens the heroes tutorial window, and the module ends when that
 * window closes. Scene exit removes any handlers still attached.
 */
using System;

public class HeroesTutorialShowInstructions : CityTutorial
{
	public HeroesTutorialShowInstructions()
	{
	}

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		if (this.consumed)
		{
			return;
		}
		GameFSM.SceneExit += new Action(this.GameFSM_SceneExit);
		CityManager.Instance.OnBuildingLevelUp += new CityManager.BuildingHandler(this.HandleOnHerosResidenceBuild);
	}

	protected override void UpdateStages()
	{
		switch (this.CurrentStage)
		{
		case 0:
		{
			this.RaiseEvent(0);
			GFFWindow.CloseAll(null);
			this.Resume();
			break;
		}
		case 1:
			this.RaiseEvent(1);
			CityHud.Instance.heroesTutorialWindow.Open();
			// OnCloseHeroesInfoWindow removes itself before ending the module, so one close ends
			// it only once.
			CityHud.Instance.heroesTutorialWindow.OnClose += new GFFWindow.OnCloseHandler(this.OnCloseHeroesInfoWindow);
			break;
		}
	}

	private void OnCloseHeroesInfoWindow()
	{
		CityHud.Instance.heroesTutorialWindow.OnClose -= new GFFWindow.OnCloseHandler(this.OnCloseHeroesInfoWindow);
		this.EndTutorialModule(false, true, new Type[0]);
	}

	private void GameFSM_SceneExit()
	{
		GameFSM.SceneExit -= new Action(this.GameFSM_SceneExit);
		if (CityManager.Instance != null)
		{
			CityManager.Instance.OnBuildingLevelUp -= new CityManager.BuildingHandler(this.HandleOnHerosResidenceBuild);
		}
		// CityHud may already be gone during scene exit, so the window handler is detached only if
		// an instance exists.
		if (CityHud.Instance != null)
		{
			CityHud.Instance.heroesTutorialWindow.OnClose -= new GFFWindow.OnCloseHandler(this.OnCloseHeroesInfoWindow);
		}
	}

	private void HandleOnHerosResidenceBuild(Building _building)
	{
		// Unsubscribes once the residence's level-up starts this module; other buildings' level-ups
		// leave it waiting.
		if (_building.GetOriginalPrefabName() == "HeroResidence")
		{
			CityManager.Instance.OnBuildingLevelUp -= new CityManager.BuildingHandler(this.HandleOnHerosResidenceBuild);
			this.StartTutorial(false);
		}
	}
}
