/*
 * Asks for confirmation when a booster is picked while another booster of the same type is already
 * active. Open stores the picked booster and looks up the active one of that type. It fills in the
 * active booster's bonus text and remaining time, then sets IsOpen, after which Update refreshes
 * the time every frame. UseBooster swaps the boosters through a coroutine, and Close tells
 * listeners whether a booster was used, then deactivates the window.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFStorehouseConflictWindow : MonoBehaviour {
	
	/// <summary>
	/// Static event, so subscribers hear about any instance closing. The argument is true only when
	/// the close comes from the booster swap.
	/// </summary>
	public static event Action<bool> OnConflictWindowClosed;

	private void Update() {
		if(IsOpen && currentConsumableBoosterDefinition != null) {
			PendingTimeText.text = GetPendingTimeText(currentConsumableBoosterDefinition.boosterType);
		}
	}

	public void Open(ConsumableBoosterPrefab booster) {
		selectedBooter = booster;
		currentConsumableBoosterDefinition = (ConsumableBooster)selectedBooter.GetConsumableItemDefinition();
		// The booster type is taken from the picked booster, but the shown details come from the
		// booster that is already active. currentBooster is used straight away, so Open expects an
		// active booster of that type to exist.
		currentBooster = BoosterManager.Instance.GetActiveBooster(currentConsumableBoosterDefinition.boosterType);
		ConsumableBooster boosterDef = (ConsumableBooster)currentBooster.GetConsumableItemDefinition();
		PendingTimeText.text = GetPendingTimeText(currentConsumableBoosterDefinition.boosterType);

		string tmpText = string.Empty;
		if(currentBooster.consumableDef.boosterType == BoosterType.HEALTH) {
			tmpText = "+" + RebornLocalization.Get("ACTIVE_HEALTH_BOOSTER_INFO", (boosterDef.value * 100).ToString());
		} else if(currentBooster.consumableDef.boosterType == BoosterType.XP) {
			// As in the tooltip, the XP value is a multiplier: 1.25 shows as "+25".
			tmpText = "+" + RebornLocalization.Get("ACTIVE_XP_BOOSTER_INFO", ((boosterDef.value - 1) * 100).ToString());
		} else if(currentBooster.consumableDef.boosterType == BoosterType.TRAINING) {
			tmpText = RebornLocalization.Get("ACTIVE_TRAINING_BOOSTER_INFO");
		}

		BoosterInfoText.text = tmpText;
		RebornLocalizationExt.ArabicFix(BoosterInfoText);
		IsOpen = true;
	}

	public void Close(bool isBoosterUse = false) {
		IsOpen = false;
		if(OnConflictWindowClosed != null) {
			OnConflictWindowClosed(isBoosterUse);
		}
		gameObject.SetActive(false);
	}

	public void UseBooster() {
		StartCoroutine(ChangeBoosterCoroutine());
	}
	/// <summary>
	/// First disables the running booster, then uses the picked one, then closes. Each step waits
	/// for the end of a frame, so the old booster is off before the new one starts.
	/// </summary>
	protected IEnumerator ChangeBoosterCoroutine() {
		BoosterManager.Instance.DisableBooster(currentBooster);
		yield return new WaitForEndOfFrame();

		selectedBooter.UseConsumable(null);
		yield return new WaitForEndOfFrame();

		Close(true);
	}

	/// <summary>
	/// Same formatting as the tooltip's version but with no "time left" prefix. It returns an empty
	/// string when nothing is pending.
	/// </summary>
	protected string GetPendingTimeText(BoosterType boosterType) {
		string timeLeftTxt = string.Empty;
		float pendingTime = BoosterManager.Instance.GetPendingTime(boosterType);

		if(pendingTime > 0) {
			TimeSpan timeSpan = TimeSpan.FromSeconds(pendingTime);

			int days = timeSpan.Days;
			int hours = timeSpan.Hours;

			if(days > 0) {
				timeLeftTxt = days + "d ";
			}
			if(hours > 0) {
				if(hours < 10) {
					timeLeftTxt += "0";
				}
				timeLeftTxt += hours + "h ";
			}
			if(timeSpan.Minutes > 0) {
				if(timeSpan.Minutes < 10) {
					timeLeftTxt += "0";
				}
				timeLeftTxt += timeSpan.Minutes + "m ";
			}
			if(timeSpan.Seconds > 0) {
				if(timeSpan.Seconds < 10) {
					timeLeftTxt += "0";
				}
				timeLeftTxt += timeSpan.Seconds + "s";
			}
		}

		return timeLeftTxt;
	}
}
