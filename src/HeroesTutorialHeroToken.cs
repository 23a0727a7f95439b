/*
 * Runs a two-stage city tutorial that, unless already consumed, starts when any resource key
 * containing "HERO" has a positive count.
 */
using System;
using System.Collections.Generic;

public class HeroesTutorialHeroToken : CityTutorial
{
	public HeroesTutorialHeroToken()
	{
	}

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		if (this.consumed)
		{
			return;
		}
		// The resources from GetAllResources(true) are scanned in order, and the first match
		// starts the module; break keeps it from starting again.
		foreach (KeyValuePair<string, int> keyValuePair in GFFResourcesManager.Instance.GetAllResources(true))
		{
			if (keyValuePair.Key.Contains("HERO") && keyValuePair.Value > 0)
			{
				this.StartTutorial(false);
				break;
			}
		}
	}

	protected override void UpdateStages()
	{
		switch (this.CurrentStage)
		{
		case 0:
		{
			this.RaiseEvent(0);
			GFFWindow.CloseAll(null);
			this.ShowDialog(-1, true);
			break;
		}
		case 1:
			this.EndTutorialModule(false, true, new Type[0]);
			break;
		}
	}
}
