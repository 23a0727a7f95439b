/*
 * Shows one hero card in the residence. Initialize stores the hero and picks UnlockMode or
 * LockMode, which set up the card's texts, sliders, child objects and image materials. Clicks on
 * the card's button go through OnClickHero to the fighter window, the preview window, or the
 * developer window in a developer scene. Unlocking runs through OnHeroUnlock, which on failure
 * opens a hard-currency purchase window whose result returns to OnHardCoinWindowClick.
 */
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroesResidenceTemplate : MonoBehaviour
{
	/// <summary>
	/// Subscribing here and removing in OnDisable keeps the handler from being added twice across
	/// enable and disable cycles.
	/// </summary>
	public void OnEnable() {
		button.OnClickEvent += OnClickHero;
	}
	public void OnDisable() {
		button.OnClickEvent -= OnClickHero;
	}

	void OnClickHero(GameObject _source)
	{
		// A developer scene skips tracking and both windows; a locked hero with canPreview false,
		// such as a coming-soon hero, is tracked but opens nothing.
		if (isDeveloperScene) 
		{
			OnFighterDeveloperClicked();
			return;
		}

		else
		{
			EventTracker.Instance.UIInteraction("View", "Hero Details", hero.name); 

			if (isUnlock == true) 
			{
				CityHud.Instance.FighterWindow.OpenWithOwnedFighter (hero.GetCityFighter());
			}
			else if (canPreview == true)
			{
				CityHud.Instance.previewGladiatorWindow.Open (hero);
			}
		}
	}

	public void Initialize(HeroFigtherSO _hero) 
	{
		hero = _hero; 

		heroNameLock.text = RebornLocalization.Get (hero.GetName ());
		fullBody.sprite = hero.GetFullBodySprite ();

		if (background != null)
		{
			background.sprite = hero.GetBackgroundSprite ();
		}
		isUnlock = hero.isUnlocked();

		if (isUnlock == false)
		{
			LockMode ();
			return;
		}

		UnlockMode ();
	}

	public void UnlockMode()
	{
		unlockButton.gameObject.SetActive (false);

		if (isDeveloperScene == true) 
		{
			return;
		}

		info.SetActive (false);
		comingSoon.SetActive (false);

		TogglelImages (true);

		unlockGameObject.SetActive (true);
		lockGameObject.SetActive (false);
		lockImage.SetActive (false);

		heroNameUnlock.text = RebornLocalization.Get (hero.GetName ());
		heroNameUnlock.gameObject.SetActive (true);
		heroNameLock.gameObject.SetActive (false);
		heroResources.SetActive (false);

		CityFighter fighter = hero.GetCityFighter ();
		FighterStats stats = fighter.GladiatorStats;

		powerTxt.text = stats.GetPower ().ToString ();

		rank.SetActive (true);

		// The stored meta level maps to a zero-based rank and level, so rank 2 and lvl 4 show as
		// "3" and the localized "LVL" followed by "5".
		FighterData.LevelData levelData = FighterManager.Instance.GetLevelDataFromMetaLevel (fighter.Data.GetMetaLevel());

		rankTxt.text = (levelData.rank+1).ToString();
		level.text = string.Format ("{0} {1}", RebornLocalization.Get ("LVL"), (levelData.lvl + 1).ToString ());

		expSlider.value = fighter.Data.GetExpProgress ();

		healthSlider.value = fighter.GetHealthProgress ();

		bool canLevelUp = fighter.Data.CanLevelUp () || fighter.Data.CanPromote ();
		// The badge shows only when the fighter can level up or promote and has no LEVELING_UP
		// task already running.
		levelUpBadge.SetActive (canLevelUp && TaskManager<TaskTypes>.Instance.HasTaskType (fighter, TaskTypes.LEVELING_UP) == false);

		//STATUS
		Task<TaskTypes> currentTask = fighter.GetCurrentTask ();
		if (currentTask != null)
		{
			var taskType = currentTask.type;
			switch (taskType) 
			{
				case TaskTypes.HEALING:
					statusTxt.text = RebornLocalization.Get ("GLADIATOR_HEALING_STATUS");
					statusTxt.ArabicFix ();
					statusImg.sprite = healingSp;
					break;
				case TaskTypes.LEVELING_UP:
					statusTxt.text = RebornLocalization.Get ("TRAINING_LEVELING_UP");
					statusTxt.ArabicFix ();
					statusImg.sprite = trainingSp;
					break;
				// Any other task type returns early and leaves the status text and image as a
				// previous call set them.
				default:
					return;

			}

		} 
		else 
		{
			statusTxt.text = RebornLocalization.Get ("STATUS_RESTING");
			statusTxt.ArabicFix ();
			statusImg.sprite = restingSp;
		}
	}

	public void LockMode()
	{ 
		// Developer scenes get a free unlock button and skip all the lock visuals.
		if (isDeveloperScene == true) 
		{
			unlockButton.InitializeAsFree(OnHeroUnlock, "Hero Unlock");
			return;
		}

		info.SetActive (true);

		lockGameObject.SetActive (true);
		unlockGameObject.SetActive (false);
		rank.SetActive (false);

		heroNameLock.text = RebornLocalization.Get (hero.GetName ());

		heroNameLock.gameObject.SetActive (true);
		heroNameUnlock.gameObject.SetActive(false);

		comingSoon.gameObject.SetActive(false);
		stats.SetActive (false);

		unlockButton.Initialize (hero.costToUnlockByResources, 0, OnHeroUnlock, "UNLOCK_HERO", null);
		getItButton.Initialize (hero.costToUnlockByResources, 0, OnHeroUnlock, "GET_HERO_NOW", null);

		// Only the first cost entry decides affordability and the counter text: holding 30 against
		// a quantity of 50 shows the get-it button, the "don't have" colour, lockMaterial and
		// "30/50".
		ResourceTypes resourceType = hero.costToUnlockByResources [0].type;

		if (GFFResourcesManager.Instance.GetResource (resourceType) >= hero.costToUnlockByResources [0].quantity) 
		{
			unlockButton.gameObject.SetActive (true);
			getItButton.gameObject.SetActive (false);

			lockImage.SetActive (true);

			heroResourceTex.color = resourceWhenYouHaveCapacity;
			TogglelImages (false, false);
		} 
		else 
		{
			unlockButton.gameObject.SetActive (false);
			getItButton.gameObject.SetActive (true);

			heroResourceTex.color = resourceWhenYouDontHaveCapacity;

			lockImage.SetActive (true);
			TogglelImages (false, true);
		}

		// Coming soon overrides the affordability result above: both buttons hide, and clearing
		// canPreview stops OnClickHero from opening the preview.
		if (hero.comingSoon == true)
		{
			unlockButton.gameObject.SetActive (false);
			getItButton.gameObject.SetActive (false);

			comingSoon.gameObject.SetActive (true);
			canPreview = false;
		}

		heroResources.SetActive (true);
		heroResourceIcon.sprite = GFFResourcesManager.Instance.GetResourceIcon (resourceType).sprite;
		heroResourceTex.text = string.Format("{0}/{1}", GFFResourcesManager.Instance.GetResource (resourceType).ToString (), hero.costToUnlockByResources[0].quantity.ToString ());
	}

	private void OnHeroUnlock(bool _succed)
	{
		// A failed unlock offers to cover the missing amounts with hard currency, and the purchase
		// result arrives at OnHardCoinWindowClick.
		if (_succed == false)
		{
			ResourcesCollection<ResourceTypes>[] diff = GFFResourcesManager.Instance.GetResourcesDiff (hero.costToUnlockByResources);
			GFFBuyHardWindow.Instance.Open ("BUY_RESOURCES_SIMPLE_MESSAGE", OnHardCoinWindowClick, null, diff);
			return;
		}

		hero.Unlock ();

		// In a developer scene the hero unlocks without spending resources, and the developer
		// window opens.
		if (isDeveloperScene) 
		{
			OnFighterDeveloperClicked();
			return;
		}

		GFFResourcesManager.Instance.TrySubstract (hero.costToUnlockByResources);
		EventTracker.Instance.RemoveResources (hero.costToUnlockByResources, EventTracker.ResourcesEventsTypes.Hero, hero.GetName ());
	}

	private void OnHardCoinWindowClick(bool _succeded)
	{
		if (_succeded == true) 
		{
			GFFResourcesManager.Instance.TrySubstract (hero.costToUnlockByResources);

			EventTracker.Instance.RemoveResources (hero.costToUnlockByResources, EventTracker.ResourcesEventsTypes.Hero, hero.GetName ());

			// The hard-coin total is read from the purchase window's button so it can be logged
			// along with the resource removal.
			int cost = GFFBuyHardWindow.Instance.hardButton.TotalHardCost;

			EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, cost, EventTracker.ResourcesEventsTypes.Hero, hero.GetName ());

			hero.Unlock ();
		}
	}

	void OnFighterDeveloperClicked()
	{
		//Get the object on the user gameplay and send it to the developer window
		FighterData fighterData = null;
		// There is no break, so if several hero entries share the name the last one wins; with no
		// match nothing opens.
		for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
		{
			if (GameFSM.gameData.fighters[i].type == FighterTypes.HERO && GameFSM.gameData.fighters[i].name == hero.GetName ()) 
			{
				fighterData = GameFSM.gameData.fighters [i];
			}
		}

		if (fighterData != null) 
		{developerMenu.fighterDeveloperWindow.Open (fighterData, developerMenu); }
	}

	/// <summary>
	/// true clears the material; false applies lockMaterial, or lockWithResourcesMaterial when
	/// _lockMaterial is false, which LockMode uses for affordable heroes.
	/// </summary>
	public void TogglelImages(bool _toggle, bool _lockMaterial = true)
	{
		for (int i = 0; i < disableImagesWhenLocked.Count; i++)
		{
			Image image = disableImagesWhenLocked [i];
			if (_toggle == true) 
			{
				image.material = null;
			}
			else if (_lockMaterial == true)
			{
				image.material = lockMaterial;
			}
			else  
			{
				image.material = lockWithResourcesMaterial;
			}
				
		}
	}

	public void Close()
	{ 
		// Both sprites are unloaded as assets, so the card must not show them afterwards;
		// background may be absent on the card.
		if (background != null)
		{
			Resources.UnloadAsset (background.sprite);
		}
		Resources.UnloadAsset (fullBody.sprite);
	}
}
