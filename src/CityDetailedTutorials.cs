/*
 * Two city tutorials. BuildInfirmaryTutorial starts once LevelUpTutorial is done and a fighter is
 * hurt, and is skipped if buildingToBuild already exists. It then steps the player through a
 * dialog, arrows on the build buttons, placement, any competing upgrade, and the final level-up.
 * Each stage is entered through UpdateStages, and UI, window and task-manager handlers move it on
 * with Resume or GoToStage, most of them unsubscribing themselves first.
 * BuildingsCompletedTutorial marks which buildingsToWatch exist and starts once every one is
 * built, either at Init or from a completed upgrade task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Reborn.TaskManaging;
public partial class BuildInfirmaryTutorial : CityTutorial
{
	public int buildingConstructionTab;

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);

		if (consumed == false && myManager.isTutorialDone<LevelUpTutorial>())
		{
			var _found2 = false;

			// Stops at the first fighter with normalizedHealth below 1; with all fighters at full
			// health the tutorial neither starts nor skips.
			foreach (var fighter in CityManager.Instance.GetAllFighters())
			{
				if (fighter.Data.normalizedHealth < 1)
				{
					_found2 = true;
					break;
				}
			}

			if (_found2)
			{
				var _b = CityManager.Instance.FindBuilding(buildingToBuild.GetOriginalPrefabName());

				if (_b != null)
				{
					Skip();
					return;
				}

				var _tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);

				// Tasks whose target is null or destroyed are removed before the Exists cast
				// below runs.
				for (int i = 0; i < _tasks.Count; i++)
				{
					// The i-- keeps the index on the element that shifted into the removed slot,
					// so two null targets in a row are both removed.
					if (_tasks.Count > 0 && _tasks[i].GetTarget() == null)
					{
						_tasks.RemoveAt(i);
						i--;
					}
				}

				// True when another building's upgrade is running and not waiting for manual
				// completion; for example, one wall upgrade in PROGRESS keeps the tutorial from
				// starting now.
				var _found = _tasks.Exists(x =>
				{
					return ((Building) x.GetTarget()).GetOriginalPrefabName () != buildingToBuild.GetOriginalPrefabName () &&
					                               x.status != Status.WAITING_MANUAL_COMPLETE;
				});

				if (_found == false)
				{
					StartTutorial();
				}
			}
		}
	}

	protected override void UpdateStages()
	{
		// Each case runs when CurrentStage becomes that number; stage 0 only resumes into stage 1.
		switch (CurrentStage)
		{
			case 0:
				Resume();
				break;
			case 1:
				RaiseEvent(1);
				GFFWindow.CloseAll();
				ShowDialog(-1, true);
				break;
			case 2:
				RaiseEvent(2);
				GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildButton, this);
				break;
			case 3:
				RaiseEvent(3);
				// Grants the level 0 cost of buildingToBuild, so the player can afford the build
				// the arrow asks for.
				AddResourcesOnce(buildingToBuild.GetLevelCosts(0));
				GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.constructionWindow.buttons[buildingConstructionTab], this);
				break;
			case 4:
				RaiseEvent(4);
				GameFSM.tutorialHelper.ShowArrowUI(
				                CityHud.Instance.constructionWindow.SearchBuildingInfo(buildingToBuild.GetOriginalPrefabName()).buildButton, this);
				break;
			case 5:
				// While the level-up window is open and not closing, stage 5 waits for it;
				// HandleLevelUpOnClosed then re-enters stage 5 so the else branch runs.
				if (CityHud.Instance.levelUpWindow.IsOpened && CityHud.Instance.levelUpWindow.IsClosing == false)
				{
					CityHud.Instance.levelUpWindow.OnClose += HandleLevelUpOnClosed;
				}
				else
				{
					RaiseEvent(5);
					GameFSM.tutorialHelper.BlockUIButtons(CityHud.Instance.placeBuildingsButtons.noButton, CityHud.Instance.placeBuildingsButtons.okButton);
					// Cancel returns to stage 2 to choose the building again, and OK resumes to
					// stage 6.
					CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent += HandleOnCancelClickEvent;
					CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent += HandleOnOkClickEvent;
				}
				break;
			case 6:
			{
				RaiseEvent(6);
				var _tasks = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);
				// If the first upgrade task targets another building still in PROGRESS, the stage
				// waits on the buy-hard window. A null target ends the module, and no task resumes
				// straight away.
				if (_tasks.Count > 0)
				{
					var _building = _tasks[0].GetTarget() as Building;
					if (_building == null)
					{
						EndTutorialModule(false, true);
						return;
					}

					if (_building.GetOriginalPrefabName() != buildingToBuild.GetOriginalPrefabName() &&
					    _tasks[0].status == Status.PROGRESS)
					{
						CityHud.Instance.buyHardWindow.OnYesNoEvent += CityHud_Instance_buyHardWindow_OnYesNoEvent;
						break;
					}
				}
				Resume();
				break;
			}
			case 7:
				RaiseEvent(7);
				SegmentABWhenBuild(UniqueBuildingTypes.INFIRMARY);
				TaskManager<TaskTypes>.Instance.OnManualTask += GFFTaskManager_Instance_OnManualTask;
				CityManager.Instance.OnBuildingLevelUp += HandleOnBuildingLevelUp;
				break;
			case 8:
				GameFSM.tutorialHelper.RestoreButtons();
				RaiseEvent(8);
				EndTutorialModule(false, true);
				break;
		}
	}
	
	private void SegmentABWhenBuild(UniqueBuildingTypes uniqueBuildingTypes)
	{
		// The FreeButton remote setting chooses between pointing at the new building and blocking
		// all buttons.
		if (RemoteSettingsController.Instance.LiveSettings.FreeButton)
			Tutorial.Instance.StartCoroutine(SegmentABWhenBuildAsync(uniqueBuildingTypes));
		else
			GameFSM.tutorialHelper.BlockAllButtons();
	}

	private IEnumerator SegmentABWhenBuildAsync(UniqueBuildingTypes uniqueBuildingTypes)
	{
		//wait for building
		yield return new WaitForEndOfFrame();

		cachedBuilding = CityManager.Instance.FindBuilding(uniqueBuildingTypes);

		CameraBehaviour.Instance.GoTo(cachedBuilding.transform.position, .5f, false);

		GameFSM.tutorialHelper.ShowArrow3D(cachedBuilding.gameObject);
		// The building's next selection triggers HandleOnTaskSegment.
		cachedBuilding.onSelectBuilding += HandleOnTaskSegment;
	}

	private void OtherBuildingTaskHandler(Task<TaskTypes> _task)
	{
		// Only upgrade tasks count; the first one resumes the tutorial and removes this handler.
		if (_task.type != TaskTypes.UPGRADE) return;
		
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= OtherBuildingTaskHandler;
		Resume();
	}

	private void GFFTaskManager_Instance_OnManualTask(Task<TaskTypes> _task)
	{
		// cachedBuilding is set only by the coroutine branch, so without it this handler does not
		// resume.
		if (cachedBuilding != null)
		{
			cachedBuilding.onSelectBuilding -= HandleOnTaskSegment;
			Resume();
		}

		GameFSM.tutorialHelper.EndArrowAndResume();
		TaskManager<TaskTypes>.Instance.OnManualTask -= GFFTaskManager_Instance_OnManualTask;
		GameFSM.tutorialHelper.exception = CityManager.Instance.FindBuilding(buildingToBuild.GetOriginalPrefabName());
	}

	private void CityHud_Instance_buyHardWindow_OnYesNoEvent(bool _paid)
	{
		CityHud.Instance.buyHardWindow.OnYesNoEvent -= CityHud_Instance_buyHardWindow_OnYesNoEvent;
		// Paying resumes; declining returns to stage 2.
		if (_paid) Resume();
		else GoToStage(2);
	}

	private void HandleOnCancelClickEvent(GameObject _source)
	{
		CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= HandleOnCancelClickEvent;
		CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent -= HandleOnOkClickEvent;
		GoToStage(2);
	}

	private void HandleOnOkClickEvent(GameObject _source)
	{
		CityHud.Instance.placeBuildingsButtons.noButton.OnClickEvent -= HandleOnCancelClickEvent;
		CityHud.Instance.placeBuildingsButtons.okButton.OnClickEvent -= HandleOnOkClickEvent;
		Resume();
	}

	private void HandleOnBuildingLevelUp(Building _building)
	{
		if (cachedBuilding != null)
		{
			cachedBuilding.onSelectBuilding -= HandleOnTaskSegment;
		}

		// Level-ups of other buildings leave this listener attached, and only buildingToBuild
		// advances the tutorial.
		if (_building.GetOriginalPrefabName() == buildingToBuild.GetOriginalPrefabName())
		{
			CityManager.Instance.OnBuildingLevelUp -= HandleOnBuildingLevelUp;
			Resume();
		}

		GameFSM.tutorialHelper.EndArrowAndResume();
	}

	private void HandleLevelUpOnClosed()
	{
		if (cachedBuilding != null)
		{
			cachedBuilding.onSelectBuilding -= HandleOnTaskSegment;
		}
		CityHud.Instance.levelUpWindow.OnClose -= HandleLevelUpOnClosed;
		// Re-enters stage 5 now that the level-up window has closed.
		GoToStage(5);
	}

	private void HandleOnTaskSegment(Building building, bool check)
	{
		// One-shot: disables the other selection buttons and points at the buy-hard button with an
		// offset of 75.
		building.onSelectBuilding -= HandleOnTaskSegment;
		CityHud.Instance.buildingSelectedButtons.cancelButton.interactable = false;
		CityHud.Instance.buildingSelectedButtons.infoButton.interactable = false;
		CityHud.Instance.buildingSelectedButtons.specialButton.interactable = false;
		GameFSM.tutorialHelper.ShowArrowUI(
		                CityHud.Instance.buildingSelectedButtons.hardCoinButton.buyHardButton, this, 75f);
	}
}
public abstract partial class BuildingsCompletedTutorial : CityTutorial
{
	/// <summary>
	/// Parallel to buildingsToWatch: built[i] is true once buildingsToWatch[i] exists.
	/// </summary>
	private bool[] built;

	public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);

		if (consumed == false)
		{
			var _found = true;
			built = new bool[buildingsToWatch.Length];
			for (var i = 0; i < buildingsToWatch.Length; i ++)
			{
				built[i] = CityManager.Instance.FindBuilding(buildingsToWatch[i].GetOriginalPrefabName()) != null;
				_found = _found && built[i];
			}
			// If every watched building already exists, start now; otherwise wait for upgrade
			// completions.
			if (_found)
			{
				StartTutorial();
				return;
			}
			TaskManager<TaskTypes>.Instance.OnTaskComplete += TaskCompletedListener;
		}
	}

	public override void StartTutorial(bool _skipQueue = false)
	{
		base.StartTutorial(_skipQueue);
		// Removes the listener so a later completion can't launch the tutorial a second time.
		TaskManager<TaskTypes>.Instance.OnTaskComplete -= TaskCompletedListener;
	}

	private bool checkAllTrue()
	{
		var _result = true;
		// An empty array returns true.
		for (var i = 0; i < built.Length; i ++) _result = _result && built[i];
		return _result;
	}

	private void TaskCompletedListener(Task<TaskTypes> _task)
	{
		if (_task.type != TaskTypes.UPGRADE) return;
		var _building = _task.GetTarget() as Building;
		if (_building == null) return;

		var _index = SearchArray(_building.GetOriginalPrefabName());
		if (_index == -1) return;

		built[_index] = true;

		if (checkAllTrue() == false) return;
		// levels is indexed from zero, so a building at level 1 reads levels[0].
		var _level = _building.GetLevel() - 1;
		var _levelExp = _building.buildTaskProperty.levels[_level].GetLevelExp();

		TrySafeLaunch(_levelExp);
	}

	private int SearchArray(string _originalPrefabName)
	{
		int i;
		var _result = -1;
		for (i = 0; i < buildingsToWatch.Length; i ++)
		{
			// No early exit: with duplicate names the last match wins, and no match gives -1.
			if (buildingsToWatch[i].GetOriginalPrefabName() == _originalPrefabName) _result = i;
		}
		return _result;
	}
}
