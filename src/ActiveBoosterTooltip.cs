/*
 * Shows a tooltip listing the boosters that are active right now. Show first hides the health, XP
 * and training sections and sets IsActive. From then on, Update asks BoosterManager for the active
 * boosters every frame. For each active booster it turns on the matching section and rewrites that
 * section's bonus text and remaining-time text. A section is only turned on here and never turned
 * off again, so a section stays hidden until a booster of its type is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ActiveBoosterTooltip : GFFTooltip {
	public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation) {
		Tooltip tPrefab = base.Show(_target, _offset, _toolTipPosition, _doAnimation);
		healthSection.SetActive(false);
		XPSection.SetActive(false);
		TrainingSection.SetActive(false);
		IsActive = true;
		return tPrefab;
	}

	protected override void Update() {
		if(IsActive) {
			CheckActiveBoosters();
		}
		base.Update();
	}

	protected void CheckActiveBoosters() {
		List<ConsumableBoosterPrefab> activeBoosters = BoosterManager.Instance.GetActiveBoosters();
		foreach (ConsumableBoosterPrefab booster in activeBoosters) {
			ConsumableBooster boosterDef = (ConsumableBooster)booster.GetConsumableItemDefinition();

			if(boosterDef.boosterType == BoosterType.HEALTH) {
				healthSection.SetActive(true);
				// A health booster's value is a fraction, so it is scaled to a percentage: a value
				// of 0.25 shows as "+25".
				HealthInfo.text = "+" + RebornLocalization.Get("ACTIVE_HEALTH_BOOSTER_INFO", (boosterDef.value * 100).ToString());
				RebornLocalizationExt.ArabicFix(HealthInfo);

				HealthTime.text = GetPendingTimeText(boosterDef.boosterType);
				RebornLocalizationExt.ArabicFix(HealthTime);
			} else if(boosterDef.boosterType == BoosterType.XP) {
				XPSection.SetActive(true);
				// An XP booster's value is a multiplier, so 1 is subtracted before scaling: 1.5
				// gives (0.5 × 100) = "+50".
				XPInfo.text = "+" + RebornLocalization.Get("ACTIVE_XP_BOOSTER_INFO", ((boosterDef.value - 1) * 100).ToString());
				RebornLocalizationExt.ArabicFix(XPInfo);

				XPTime.text = GetPendingTimeText(boosterDef.boosterType);
				RebornLocalizationExt.ArabicFix(XPTime);
			} else if(boosterDef.boosterType == BoosterType.TRAINING) {
				TrainingSection.SetActive(true);
				TrainingInfo.text = RebornLocalization.Get("ACTIVE_TRAINING_BOOSTER_INFO");
				RebornLocalizationExt.ArabicFix(TrainingInfo);

				TrainingTime.text = GetPendingTimeText(boosterDef.boosterType);
				RebornLocalizationExt.ArabicFix(TrainingTime);
			}
		}
	}

	/// <summary>
	/// Builds the localized "time left" prefix followed by days, hours, minutes and seconds. Any
	/// unit that is zero is left out, and hours, minutes and seconds are padded to two digits. For
	/// example, 90061 seconds gives "1d 01h 01m 01s". If there is no positive pending time, only
	/// the prefix is returned.
	/// </summary>
	protected string GetPendingTimeText(BoosterType boosterType) {
		string timeLeftTxt = RebornLocalization.Get("TIME_LEFT") + " ";
		float pendingTime = BoosterManager.Instance.GetPendingTime(boosterType);

		if(pendingTime > 0) {
			TimeSpan timeSpan = TimeSpan.FromSeconds(pendingTime);

			int days = timeSpan.Days;
			int hours = timeSpan.Hours;

			if(days > 0) {
				timeLeftTxt += days + "d ";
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
