/*
 * A per-fighter row in a training building list. It offers a training step or a level-up or
 * promotion, or it shows a running task with its finish-now button. InitializeData sets the cost,
 * time and pulsing badge. UpdateStatus chooses between level-up mode (CAN_LEVEL_UP and a pending
 * level-up or promotion) and training mode, using the fighter's current task and the building's
 * CanDoAction verdict. DoAction opens the promote window, reports full training, or starts
 * training. HardButtonPush logs the gem spend under the matching task type and quick-completes.
 * SetupPower previews the power one more training step would add.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Reborn.TaskManaging;
using System.Collections.Generic;

public partial class GFFGladiatorTrainingInfo : GFFGladiatorActionInfo {

	protected override void InitializeData(){
		TrainingBuilding training;
		bool isIdle = gladiator.IsIdle();
		// nextLevel is compared against the length of the building's level-up requirements array
		// below.
		int nextLevel = gladiator.Data.GetMetaLevel(false) + 1;

		// Check need for level up badge
		bool canLevelUp = gladiator.Data.CanLevelUp() || gladiator.Data.CanPromote();
		levelUpBadge.SetActive(canLevelUp);
		if (canLevelUp){
			// The badge scales to 1.2 and back forever; OnDisable kills this tween.
			levelUpBadge.transform.DOScale(Vector3.one * 1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
		}

		if (CAN_LEVEL_UP == true && canLevelUp == true){
			// Check need for promote
			if (gladiator.Data.CanPromote() == true){
				levelUp.text = RebornLocalization.Get("_PROMOTE");
				levelUp.ArabicFix();
			}

			TrainingLevelUpTraskProperty training_level_up = myBuilding.GetComponent<TrainingBuilding>().trainingLevelUpTaskProperty;
			// For example, with 5 requirement entries, a fighter whose nextLevel is 5 falls back
			// to training costs, while nextLevel 4 gets level-up costs.
			if (training_level_up.requirements.Length <= nextLevel){
				// Can't Level Up
				ConfigureForTraining(gladiator);
			}else{
				// Button to Leveling
				ConfigureForLevelUp(gladiator);
			}
		}else if (isIdle == true && gladiator.Data.training < FighterManager.Instance.maxTraining){
			ConfigureForTraining(gladiator);
			training = myBuilding as TrainingBuilding;
			goldCost = training.GetTrainingCost(gladiator).quantity;
		}

		float healingAlterationTimePer = 1f;

		// Same bonus tint as the infirmary row: the time text and clock turn to the HUD bonus
		// colour.
		if (myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true,false,out healingAlterationTimePer) == true){
			timeToTrainTxt.color = CityHud.Instance.bonusTextColor;
			clock.color = CityHud.Instance.bonusTextColor;
		}
	}

	private void OnDisable(){
		// Passing true completes the badge tweens before killing them.
		levelUpBadge.transform.DOKill(true);
	}

	/// <summary>
	/// Fills the cost panel from the building's level-up cost and duration; it has no power
	/// preview, unlike ConfigureForTraining.
	/// </summary>
	private void ConfigureForLevelUp(CityFighter _fighter){
		TrainingBuilding training = myBuilding as TrainingBuilding;

		goldCost = training.GetLevelingUpCost(_fighter).quantity;
		timeToTrainInSeconds = training.GetLevelingUpTime(_fighter);
		goldToTrainTxt.text = goldCost.ToString("n0");
		timeToTrainTxt.text = Task<ResourceTypes>.GetFormatedDate(timeToTrainInSeconds);
		timeAndMoneyBackground.gameObject.SetActive(true);
	}

	private void ConfigureForTraining(CityFighter _fighter){
		TrainingBuilding training = myBuilding as TrainingBuilding;
		goldCost = training.GetTrainingCost(_fighter).quantity;
		timeToTrainInSeconds = training.GetTrainingTime(_fighter);
		goldToTrainTxt.text = goldCost.ToString("n0");
		timeToTrainTxt.text = Task<ResourceTypes>.GetFormatedDate(timeToTrainInSeconds);
		timeAndMoneyBackground.gameObject.SetActive(true);
		SetupPower(_fighter);
	}

	protected override void DoAction(){
		EventTracker.Instance.UIInteraction("StartAction", "Training", "Fighter");

		// A pending level-up or promotion wins over the max-training check. All windows close
		// before the promote window opens.
		if (CAN_LEVEL_UP == true && (gladiator.Data.CanLevelUp() == true || gladiator.Data.CanPromote() == true))
        {
            GFFWindow.CloseAll(null);
			CityHud.Instance.OpenPromoteFighter(gladiator, false, myBuilding as TrainingBuilding, "Training Window");
		}
		else if (gladiator.Data.training == FighterManager.Instance.maxTraining){
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GLADIATOR_MAX_TRAINED"), true);
		}else{
			myBuilding.GetComponent<ActionBuilding>().DoAction(gladiator, "TRAINING_BUILDING", TrainingBar);
		}
	}

	/// <summary>
	/// Paid pushes log the gem spend under LEVELING_UP when a level-up or promotion is pending in
	/// level-up mode, and under TRAINING otherwise, then complete the action at once. An unpaid
	/// push opens the gem shop instead.
	/// </summary>
	private void HardButtonPush(bool _paid){
		EventTracker.Instance.UIInteraction("FinishNow", "Training", "Fighter");

		if (_paid == true){
			if (CAN_LEVEL_UP == true){
				if (gladiator.Data.CanLevelUp()){
					GFFWindow.CloseAll(null);
					EventTracker.Instance.RemoveResource(ResourceTypes.HARD, hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.INSTA_FINISH_ACTION, TaskTypes.LEVELING_UP.ToString());
				}else if (gladiator.Data.CanPromote() == true){
					GFFWindow.CloseAll(null);
					EventTracker.Instance.RemoveResource(ResourceTypes.HARD, hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.INSTA_FINISH_ACTION, TaskTypes.LEVELING_UP.ToString());
				}else{
					EventTracker.Instance.RemoveResource(ResourceTypes.HARD, hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.INSTA_FINISH_ACTION, TaskTypes.TRAINING.ToString());
				}
			}else{
				EventTracker.Instance.RemoveResource(ResourceTypes.HARD, hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.INSTA_FINISH_ACTION, TaskTypes.TRAINING.ToString());
			}

			myBuilding.GetComponent<ActionBuilding>().QuickCompleteAction(gladiator);
		}else{
			ShopManager.Instance.OpenShopWindows(ShopOpenModes.GEMS, "Training");
		}
	}

	public override void UpdateStatus(){
		base.UpdateStatus();

		// The current task may be null for an idle fighter, so each use below checks it first.
		Task<TaskTypes> task = gladiator.GetCurrentTask();
		bool canLevelUp = gladiator.Data.CanLevelUp() || gladiator.Data.CanPromote();
		bool needSeeLevelUpButtons = CAN_LEVEL_UP && canLevelUp;
		TrainingBuilding training = myBuilding.GetComponent<TrainingBuilding>();

		SetLevelText();
		levelUpBadge.SetActive(canLevelUp);

		// In level-up mode, a running LEVELING_UP task shows its timer. Otherwise CanDoAction
		// decides between a disabled row with the error text and an active level-up button.
		if (needSeeLevelUpButtons == true){
			canTrainGrp.SetActive(true);
			TrainingBar.gameObject.SetActive(false);
			maxTrained.gameObject.SetActive(false);

			bool isLevelingUp = task != null && task.type == TaskTypes.LEVELING_UP;

			if (isLevelingUp == true){
				trainingGrp.SetActive(true);
				canTrainGrp.SetActive(false);

				ShowTrainingGroup(task, gladiator);
			}else{
				ActionBuilding.ActionError result = training.CanDoAction(gladiator, "TRAINING_BUILDING", false);

				if (result.canDoAction == false){
					trainingGrp.SetActive(false);
					canTrainGrp.SetActive(false);
					levelUp.gameObject.SetActive(false);
					disabledTxt.gameObject.SetActive(true);
					disabledTxt.text = result.errorMsg;
					disabledTxt.ArabicFix();
					actionButton.interactable = false;
					bgImg.material = disabledMat;
					iconGladiator.rawImg.material = disabledMatForThumbnails;
				}else{
					disabledTxt.gameObject.SetActive(false);
					bgImg.material = null;
					iconGladiator.rawImg.material = originalThumbnailImageMaterial;

					trainingGrp.SetActive(false);
					canTrainGrp.SetActive(true);

					levelUp.gameObject.SetActive(true);
					TrainingProgress.gameObject.SetActive(false);
				}
			}
		}else{
			ActionBuilding.ActionError result = training.CanDoAction(gladiator, "TRAINING_BUILDING", false);
			bool actionCanBeDone = result.canDoAction;
			disabledTxt.text = result.errorMsg;
			disabledTxt.ArabicFix();

			goldToTrainTxt.transform.parent.gameObject.SetActive(true);
			timeToTrainTxt.transform.parent.gameObject.SetActive(true);
			maxTrained.gameObject.SetActive(false);

			// Worked cases: training in a building of the fighter's own type shows the training
			// group; training elsewhere, or idle but refused by CanDoAction, sets correctBuilding
			// and greys the row; idle and accepted shows the train button.
			bool isWorking = task != null && task.type == TaskTypes.TRAINING;
			bool checkGladiatorType = isWorking == true && gladiator.Data.type == ((TrainingBuilding)myBuilding).type;
			bool canTrainInThisBuilding = isWorking == false && actionCanBeDone;
			bool correctBuilding = isWorking == false && actionCanBeDone == false || isWorking == true && gladiator.Data.type != ((TrainingBuilding)myBuilding).type;

			trainingGrp.SetActive(checkGladiatorType);
			canTrainGrp.SetActive(canTrainInThisBuilding);
			disabledTxt.gameObject.SetActive(correctBuilding);

			actionButton.interactable = canTrainInThisBuilding;

			bgImg.material = correctBuilding == false ? null : disabledMat;
			iconGladiator.rawImg.material = correctBuilding == false ? originalThumbnailImageMaterial : disabledMatForThumbnails;
			infoImage.material = correctBuilding == false ? null : disabledMat;

			if (checkGladiatorType == true){
				ShowTrainingGroup(task, gladiator);
			}else if (canTrainInThisBuilding == true){
				ConfigureForTraining(gladiator);
				// At full training, the cost and time are swapped for the max-trained label and
				// the extra power text that SetupPower just enabled is hidden again.
				if (gladiator.Data.training == FighterManager.Instance.maxTraining){
					goldToTrainTxt.transform.parent.gameObject.SetActive(false);
					timeToTrainTxt.transform.parent.gameObject.SetActive(false);
					maxTrained.gameObject.SetActive(true);
					timeAndMoneyBackground.gameObject.SetActive(true);
					extraPower.gameObject.SetActive(false);
				}
				levelUp.gameObject.SetActive(false);

				TrainingProgress.gameObject.SetActive(true);
				TrainingProgress.Initialize(gladiator, false, Ease.InExpo);
			}else{
				// Neither training nor trainable: the power preview and badge are hidden.
				powerGrp.gameObject.SetActive(false);
				levelUpBadge.gameObject.SetActive(false);
			}
		}
	}

	private void ShowTrainingGroup(Task<TaskTypes> _task, CityFighter _fighter){
		SetupPower(_fighter);
		// The free button depends on the task's full length; otherwise the price follows the
		// remaining seconds.
		if (RemoteSettingsController.Instance.LiveSettings.FreeButton && _task.lengthInSeconds <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear){
			hardButton.Initialize(string.Empty, "Training", HardButtonPush, 0);
		}else{
			hardButton.Initialize(_task.GetRemainingSeconds(), string.Empty, "Training", HardButtonPush);
		}

		TrainingBar.GetComponent<GFFProgressBar>().InitBar(myBuilding, _task);
	}

	/// <summary>
	/// Power comes from the row's gladiator stats. The preview rebuilds a clone with progress
	/// advanced by one training step, 1 / maxTraining, clamped to 1. For example, with maxTraining
	/// 10 and progress 0.35 the clone uses 0.45; if power goes from 120 to 128 the label reads
	/// "+8". Progress 0.95 clamps to 1.
	/// </summary>
	private void SetupPower(CityFighter _fighter){
		FighterStats stats = gladiator.GladiatorStats;
		int power = stats.GetPower();
		this.power.text = power.ToString();

		FighterStats extraStats = stats.Clone();
		float extraProgress = 1f / FighterManager.Instance.maxTraining;
		float progress = stats.GetProgress() + extraProgress;
		progress = Mathf.Clamp01(progress);
		Dictionary<StatType, float> bonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(extraStats);
		// The clone is re-initialised with the fighter's data and meta level plus the global
		// accumulated stat bonuses, so its power reflects the advanced progress.
		FighterManager.Instance.InitializeFighterStats(extraStats, _fighter.Data, _fighter.Data.GetMetaLevel(false), bonus, progress);
		int extraPower = extraStats.GetPower() - power;
		this.extraPower.text = string.Format("+{0}", extraPower);

		this.extraPower.gameObject.SetActive(true);
		powerGrp.gameObject.SetActive(true);
	}
}
