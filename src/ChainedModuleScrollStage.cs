/*
 * Sets up one stage button of a chained match. Initialize stores the match, stage index and HQ
 * level, then switches the visuals between played and not played. It can also show reward and
 * restriction markers, and it picks a shield sprite from the stage's match mode. The click handler
 * is hooked only when Initialize is called from the main window, and it reads the stored fields,
 * so Initialize must run before any click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attached to buttons on the ChainedModuleScroll's ModuleWindow group, handles each stage's state(played, not played)
/// and onClick event
/// </summary>
public partial class ChainedModuleScrollStage : MonoBehaviour
{
	//INITIALIZATION
	public void Initialize(SerializableChainedMatch _match, int _stageNumber, bool _played, bool _calledFromMainWindow, int _hqLevel)
	{
		if (_calledFromMainWindow)
		{
			stageButton.OnClickEvent += OnStageButtonClicked;
		}
		match = _match;
		stageNumber = _stageNumber;
		hqLevel = _hqLevel;
		if (_played)
			PlayedStageState();
		else
		{
			NotPlayedStageState();
		}

		if (showRewardsAndCounters)
		{
			// show extra widgets if stage has them
			guaranteeReward.SetActive(_match.stages[_stageNumber].hasSpecialReward);
			// Only the first restriction is checked: the warning shows when that restriction names
			// a fighter type other than ALL, and an empty array hides it.
			if (_match.stages[_stageNumber].fighterClassRestrictions.Length > 0)
				countersWarning.SetActive(_match.stages[_stageNumber].fighterClassRestrictions[0].fighterType != FighterTypes.ALL);
			else
			{
				countersWarning.SetActive(false);
			}
		}

		switch (_match.stages[_stageNumber].matchMode)
		{
			case MatchMode.DEFAULT:
            case MatchMode.RANDOM:
				shield.sprite = defaultShield;
				break;
			case MatchMode.ROUNDS:
				shield.sprite = roundsShield;
				break;
			case MatchMode.ROUNDS_HORDE:
				shield.sprite = hordeShield;
				break;
			case MatchMode.ROUNDS_SURVIVAL:
				shield.sprite = survivalShield;
				break;
            // CHAINED leaves the shield sprite as it already was, while any mode not listed here
            // throws.
            case MatchMode.CHAINED:
                break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	#region STATE METHODS 
	//STATE METHODS
	private void PlayedStageState()
	{
		chestImage.sprite = enabledChest;
		blueBg.gameObject.SetActive(true);
        barBg.gameObject.SetActive(true);
        arrow.gameObject.SetActive(true);

		// Without a check image, the shield keeps whatever active state it already had.
		if (checkImage != null) {
			checkImage.gameObject.SetActive(true);
			shield.gameObject.SetActive(false);
		}
	}

	private void NotPlayedStageState()
	{
		chestImage.sprite = disabledChest;
		blueBg.gameObject.SetActive(false);
        barBg.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);

		if(checkImage != null) {
			checkImage.gameObject.SetActive(false);
			shield.gameObject.SetActive(true);
		}
	}
	#endregion

	private void OnStageButtonClicked(GameObject _source)
	{
		// Uses the values that Initialize stored for this button.
		MapHud.Instance.stageInfoWindow.Open(match, stageNumber, hqLevel);
	}
}
