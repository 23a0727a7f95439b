/*
 * A per-fighter row in the infirmary list. It shows the gold and time to heal an injured idle
 * fighter, the progress and finish-now button of a running heal, or the fighter's health when no
 * heal can start. InitializeData fills the cost, time and badge. UpdateStatus recomputes which
 * groups show, using the fighter's active HEALING tasks and the infirmary's CanDoAction verdict.
 * DoAction starts a heal through the Infirmary, HardButtonPush finishes it early, and the info
 * button opens the fighter window only while the row is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Reborn.TaskManaging;
using System.Collections.Generic;

public partial class GFFGladiatorInfirmaryInfo : GFFGladiatorActionInfo {

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached across
	/// repeated enable/disable cycles.
	/// </summary>
	private void OnEnable(){
		if (btnInfo){
			btnInfo.OnClickEvent += OpenDetailGladiator;
		}
	}

	private void OnDisable(){
		if (btnInfo){
			btnInfo.OnClickEvent -= OpenDetailGladiator;
		}
	}

	private void OpenDetailGladiator(GameObject _sender){
		CityHud.Instance.FighterWindow.OpenWithOwnedFighter(gladiator);
	}

	protected override void InitializeData(){
		// Cost and time are only computed for a fighter that is both injured and idle; any other
		// fighter gets the cost panel hidden.
		if (gladiator.IsHealed() == false && gladiator.IsIdle()){
			Infirmary inf = myBuilding as Infirmary;
			goldCost = inf.GetHealingCost(gladiator).quantity;
			timeToHealInSeconds = inf.GetHealingTime(gladiator);
			goldToHealTxt.text = goldCost.ToString("n0");
			timeToHealTxt.text = Task<ResourceTypes>.GetFormatedDate(timeToHealInSeconds);
			float healingAlterationTimePer = 1f;

			// When the building reports a healing/training time bonus, the time text and clock are
			// tinted with the HUD bonus colour.
			if (myBuilding.GetBonus(BonusTypes.HEALING_TRAINING_TIME, true,false,out healingAlterationTimePer) == true){
				timeToHealTxt.color = CityHud.Instance.bonusTextColor;
				clockImg.GetComponent<Image>().color = CityHud.Instance.bonusTextColor;
			}

			timeAndMoneyBackground.gameObject.SetActive(true);
		}else{
			timeAndMoneyBackground.gameObject.SetActive(false);
		}

		// Either a pending promotion or a pending level-up shows the badge.
		if (gladiator.Data.CanPromote() == true){
			levelUpBadge.SetActive(true);
		}else if (gladiator.Data.CanLevelUp() == true){
			levelUpBadge.SetActive(true);
		}else{
			levelUpBadge.SetActive(false);
		}
	}

	protected override void DoAction(){
		EventTracker.Instance.UIInteraction("StartAction", "Infirmary", "Fighter");
		myBuilding.GetComponent<Infirmary>().DoAction(gladiator, "INFIRMARY_BUILDING", healingBar);
	}

	private void HandleOnTaskComplete(Task<TaskTypes> _task){
		UpdateStatus();
	}

	/// <summary>
	/// Tasks whose target is this row's own gladiator do not trigger a refresh from this handler.
	/// </summary>
	private void HandleOnTaskAdded(Task<TaskTypes> _task){
		if (_task.GetTarget() != gladiator){
			UpdateStatus();
		}
	}

	/// <summary>
	/// When _paid is false only the tracking call runs; nothing is charged or completed.
	/// </summary>
	private void HardButtonPush(bool _paid){
		EventTracker.Instance.UIInteraction("FinishNow", "Infirmary", "Fighter");
		if (_paid == true){
			EventTracker.Instance.RemoveResource(ResourceTypes.HARD, hardButton.TotalHardCost, EventTracker.ResourcesEventsTypes.INSTA_FINISH_ACTION, TaskTypes.HEALING.ToString());
			myBuilding.GetComponent<ActionBuilding>().QuickCompleteAction(gladiator);
		}
	}

	public override void UpdateStatus(){
		base.UpdateStatus();

		if (gladiator == null){
			return;
		}

		List<Task<TaskTypes>> listTask = TaskManager<TaskTypes>.Instance.GetActiveTasks(gladiator, TaskTypes.HEALING);
		Infirmary infirmary = myBuilding.GetComponent<Infirmary>();
		ActionBuilding.ActionError result = infirmary.CanDoAction(gladiator, "INFIRMARY_BUILDING", false);

		// The fighter counts as healing when it has at least one active HEALING task.
		bool isHealing = listTask.Count != 0;
		bool isHealed = gladiator.IsHealed();
		bool actionCanBeDone = result.canDoAction;
		// Worked cases: for an idle injured fighter the infirmary accepts, canHeal is true and
		// isProgress false, so the button is enabled and the thumbnail is normal. For a fully
		// healed fighter, isProgress is true, so the error text and greyed thumbnail show. The
		// last branch below then restores the health display.
		bool incorrectBuilding = isHealing == false && actionCanBeDone == false;
		disabledTxt.text = result.errorMsg;
		disabledTxt.ArabicFix();
		bool thisIsInfirmaryBuilding = isHealing;
		bool canHeal = !(isHealing || isHealed == true) && actionCanBeDone == true;
		bool isProgress = incorrectBuilding == true || isHealed == true;

		healingGrp.SetActive(thisIsInfirmaryBuilding);
		needHealingGrp.SetActive(canHeal);
		disabledTxt.gameObject.SetActive(isProgress);
		actionButton.interactable = canHeal;
		iconGladiator.rawImg.material = isProgress == false ? originalThumbnailImageMaterial : disabledMatForThumbnails;
		ToggleImagesToDisable(isProgress == false);

		if (thisIsInfirmaryBuilding == true){
			// The free button is chosen from the task's total length, not its remaining time;
			// otherwise the hard cost is priced on the seconds left.
			if (RemoteSettingsController.Instance.LiveSettings.FreeButton && listTask[0].lengthInSeconds <= RemoteSettingsController.Instance.SecondsForFreeButtonToAppear){
				hardButton.Initialize(string.Empty, "Infirmary", HardButtonPush, 0);
			}else{
				hardButton.Initialize(listTask[0].GetRemainingSeconds(), string.Empty, "Infirmary", HardButtonPush);
			}

			healingBar.GetComponent<GFFProgressBar>().InitBar(infirmary, listTask[0]);
		}else if (canHeal == true){
			float gladiatorHealProgress = gladiator.GetHealthProgress();
			// For example, a progress of 0.736 displays as "73%", because the value is floored.
			lifePercentTxt.text = Mathf.FloorToInt(gladiatorHealProgress * 100) + "%";
			lifeBar.value = gladiatorHealProgress;
		}else if (isHealed == true){
			lifeBar.value = gladiator.GetHealthProgress();
			// needHealingGrp was hidden above because canHeal is false for a healed fighter; here
			// it is re-shown as a full bar with the clock, gold and cost panel hidden.
			needHealingGrp.SetActive(true);
			lifePercentTxt.text = "100%";
			clockImg.SetActive(false);
			GoldImg.SetActive(false);
			timeAndMoneyBackground.gameObject.SetActive(false);
		}
	}
}
