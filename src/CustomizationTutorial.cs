/*
 * Runs a staged city tutorial that leads the player to the customization building, into its window
 * and through choosing a tint, then ends and names TintBottleTutorial as the next module. Init
 * subscribes handlers only while the tutorial is unconsumed and the building exists. It then waits
 * for the fighter window to close or, if StatueTutorial is done, starts at once and skips ahead.
 * UpdateStages runs each stage's work. Later stages subscribe handlers that unsubscribe themselves
 * and then resume or jump ahead, which is why stages 5 and 7 do nothing here.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public partial class CustomizationTutorial : CityTutorial
{
	/// <summary>
	/// Set only in Init and cleared at stage 0, so the jump to stage 2 happens once.
	/// </summary>
	bool goDirectlyToStageTwo = false;

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);

		// Removing the handlers first keeps repeated Init calls from subscribing them twice.
		GameFSM.SceneExit -= OnSceneExit;
		CityHud.Instance.FighterWindow.OnClose -= OnCloseFighterWindow;

		customizationBuilding = FindObjectOfType<CustomizationBuilding>();

		// Making sure that the Statue is built before starting the tutorial here, otherwise we would have no effect 
		// on our tint bar because no tint would be show at this stage and we also need to start it only after gladiator presentation is open;
		// it leads to the customization building, so one must stand
		if(!consumed && customizationBuilding != null)
		{
			CityHud.Instance.customizationWindow.Mode = CustomizationWindow.UIMode.FreeMode;

			if (!myManager.isTutorialDone<StatueTutorial>())
			{
				CityHud.Instance.FighterWindow.OnClose += OnCloseFighterWindow;
			}
			else
			{
				goDirectlyToStageTwo = true;
				StartTutorial();
			}

			GameFSM.SceneExit += OnSceneExit;
		}
	}

	protected override void UpdateStages()
	{
		if (!consumed)
		{
			switch (CurrentStage)
			{
				case 0:
					// The jump skips stage 1, so its dialog is never shown on this path.
					if (goDirectlyToStageTwo)
					{
						GoToStage(2);
						goDirectlyToStageTwo = false;
					}
					else
					{
						Resume();
					}
					break;
				case 1:
					{
						ShowDialog(0);
						break;
					}
				case 2:
					{
						float time = 1.0f; // Duration of the effect
						// The camera moves to the building over `time` seconds while dialog 1
						// opens.
						CameraBehaviour.Instance.GoTo(customizationBuilding.gameObject.transform.position, 0.2f, true, time);
						ShowDialog(1);
						break;
					}
				case 3:
					{
						GameFSM.tutorialHelper.ShowArrow3D(customizationBuilding.gameObject, this, 2f, true, false);
						customizationBuilding.onSelectBuilding += OnSelectedBuildingHandler;
						break;
					}
				case 4:
					// The upgrade button stays disabled from here until stage 6.
					CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = false;
					GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);
					CityHud.Instance.customizationWindow.ToggleResetAndRestartButtons(false);
					CityHud.Instance.customizationSelectWindow.OnOpen += OnOpenCustomizationWindow;
					break;
				case 5:
					break;
				case 6:
					CityHud.Instance.buildingSelectedButtons.upgradeButton.interactable = true;
					ShowDialog(2);
					break;
				case 7:
					break;
				case 8:
					ShowDialog(3);
					break;
				case 9:
					CityHud.Instance.customizationWindow.OnTutorialStageFinished += OnTintSelected;
					CityHud.Instance.customizationWindow.TutorialSelectSlotAndWaitForColorPress();
					break;
				case 10:
					ShowDialog(4);
					break;
				case 11:
					CityHud.Instance.customizationWindow.OnClose += OnCloseCustomizationWindow;
					break;
				case 12:
					ShowDialog(5);
					break;
				case 13:
					GFFWindow.CloseAll(null);
					CityHud.Instance.customizationWindow.ToggleResetAndRestartButtons(true);
					CityHud.Instance.customizationWindow.Mode = CustomizationWindow.UIMode.ShopMode;
					EndTutorialModule(false, true, typeof(TintBottleTutorial));
					break;
				default:
					break;
			}
		}
	}

	void OnCloseFighterWindow()
	{
		// The tutorial starts only once the gladiator presentation window is no longer open;
		// otherwise this close is ignored.
		if (!CityHud.Instance.gladiatorPresentationWindow.IsOpened)
		{
			StartTutorial();
		}
	}

	void OnCloseCustomizationWindow()
	{
		CityHud.Instance.customizationWindow.Mode = CustomizationWindow.UIMode.ShopMode;
		CityHud.Instance.customizationWindow.OnClose -= OnCloseCustomizationWindow;

		// Resume runs at the end of the current frame, through a coroutine hosted on
		// GameFSM.Instance.
		GameFSM.Instance.StartCoroutine(DelayedResume());
	}

	void OnTintSelected()
	{
		CityHud.Instance.customizationWindow.OnTutorialStageFinished -= OnTintSelected;
		Resume();
	}

	/// <summary>
	/// This only removes its own subscription; it does not remove the other handlers.
	/// </summary>
	void OnSceneExit()
	{
		GameFSM.SceneExit -= OnSceneExit;
	}

	IEnumerator DelayedResume()
	{
		yield return new WaitForEndOfFrame();
		Resume();
	}

	#region Custom Functions

	public void OnSelectedBuildingHandler(Building _source, bool _isSeleceted)
	{
		customizationBuilding.onSelectBuilding -= OnSelectedBuildingHandler;
		GameFSM.tutorialHelper.EndArrowAndResume(this);
	}

	public void OnOpenCustomizationWindow()
	{
		CityHud.Instance.customizationSelectWindow.OnOpen -= OnOpenCustomizationWindow;
		// The close button and background stay off until the main customization window opens,
		// where OnOpenMainCustomizationWindow turns them back on.
		CityHud.Instance.customizationSelectWindow.closeButton.interactable = false;
		CityHud.Instance.customizationSelectWindow.DeActivateBackground();
		CityHud.Instance.customizationWindow.OnOpen += OnOpenMainCustomizationWindow;
		// This skips stage 5, which has no work of its own.
		GoToStage(6);
	}

	public void OnOpenMainCustomizationWindow()
	{
		CityHud.Instance.customizationSelectWindow.closeButton.interactable = true;
		CityHud.Instance.customizationSelectWindow.ActivateBackground();
		CityHud.Instance.customizationWindow.OnOpen -= OnOpenMainCustomizationWindow;
		// This skips stage 7, which has no work of its own.
		GoToStage(8);
	}

	#endregion
}
