/*
 * Runs a staged tutorial that guides the player to build an armory. Init returns early when the
 * tutorial is consumed, when the armory item count plus one differs from baseWeaponsAllowed, or
 * when HQ level is 1 or lower; otherwise it skips if an armory building already exists and starts
 * the tutorial if not. UpdateStages runs the work for each stage, pointing arrows at the build
 * button, then the construction tab, then the armory entry. It then waits on the placement
 * buttons: cancel returns to stage 1 and OK calls Resume. Stage 4 defers its hooks while the
 * level-up window is still open.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ArmoryTutorial : CityTutorial
{
	public int buildingConstructionTab;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);
		int hqLevel = GameFSM.gameData.GetHqLevel();
		// Example: with baseWeaponsAllowed of 3, setup continues only when the armory holds
		// exactly 2 items.
		if (this.consumed || GameFSM.gameData.armory.GetAllItems(false).Count + 1 != this.armory.baseWeaponsAllowed)
		{
			return;
		}
		if (hqLevel <= 1)
		{
			return;
		}
		// Cached in a field; a null result means no armory is built yet.
		this.cachedArmory = (Armory)CityManager.Instance.FindBuilding(UniqueBuildingTypes.ARMORY);
		if (this.cachedArmory != null)
		{
			this.Skip();
		}
		else
		{
			this.StartTutorial(false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void UpdateStages()
	{
		int currentStage = this.CurrentStage;
		switch (currentStage)
		{
		case 0:
			GFFWindow.CloseAll(null);
			this.ShowDialog(-1, true);
			break;
		case 1:
			this.RaiseEvent(1);
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildButton, this, 0f);
			break;
		case 2:
			this.RaiseEvent(2);
			// Passes the armory's level-0 costs before the player reaches the build entry.
			this.AddNeededResources(this.armory.GetLevelCosts(0));
			// The build window opened on its first tab, which it made non-interactable: the arrow's tab takes the touch.
			CityHud.Instance.constructionWindow.buttons[this.buildingConstructionTab].interactable = true;
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.constructionWindow.buttons[this.buildingConstructionTab], this, 0f);
			break;
		case 3:
			this.RaiseEvent(3);
			GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.constructionWindow.SearchBuildingInfo(this.armory.GetOriginalPrefabName()).buildButton, this, 0f);
			break;
		case 4:
			// The placement hooks are added only once the level-up window is closed or closing;
			// otherwise HandleLevelUpOnClosed re-enters this stage after the close.
			if (!CityHud.Instance.levelUpWindow.IsOpened || CityHud.Instance.levelUpWindow.IsClosing)
			{
				this.RaiseEvent(4);
				// Each handler removes both subscriptions, so the pair is never left half
				// attached.
				CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent += new RebornButton.SourceDelegate(this.HandleOnCancelClickEvent);
				CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent += new RebornButton.SourceDelegate(this.HandleOnOkClickEvent);
			}
			else
			{
				CityHud.Instance.levelUpWindow.OnClose += new GFFWindow.OnCloseHandler(this.HandleLevelUpOnClosed);
			}
			break;
		case 5:
			this.RaiseEvent(5);
			this.EndTutorialModule(false, true, new Type[0]);
			break;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleOnCancelClickEvent(GameObject _source)
	{
		CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= new RebornButton.SourceDelegate(this.HandleOnCancelClickEvent);
		CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent -= new RebornButton.SourceDelegate(this.HandleOnOkClickEvent);
		// Cancel sends the player back to the build-button arrow.
		this.GoToStage(1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleOnOkClickEvent(GameObject _source)
	{
		CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent -= new RebornButton.SourceDelegate(this.HandleOnOkClickEvent);
		CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= new RebornButton.SourceDelegate(this.HandleOnCancelClickEvent);
		this.Resume();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleLevelUpOnClosed()
	{
		// Unsubscribes first so the handler fires once; stage 4 then finds the window closed.
		CityHud.Instance.levelUpWindow.OnClose -= new GFFWindow.OnCloseHandler(this.HandleLevelUpOnClosed);
		this.GoToStage(4);
	}
}
