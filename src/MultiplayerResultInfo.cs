/*
 * Fills one row of the multiplayer match history from a MatchResultSummary: player stats, a won or
 * lost title, time since the match, fame change, reward claim buttons and revenge state. The
 * detailed MatchResult is fetched only when the thumbnail area reports being shown. That result
 * fills the opposing fighter slots and decides whether replay is allowed. Close releases the slots
 * and the thumbnail subscription.
 */
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerResultInfo : MonoBehaviour
{
	private static readonly string BATTLE_WON_KEY;

	private static readonly string BATTLE_LOST_KEY;

	private static readonly string DATE_AGO_KEY;

	private static readonly string ATTACKER_FAILED_REVENGE;

	private static readonly string ATTACKER_SUCCESS_REVENGE;

	private static readonly string DEFENDER_SUCCESS_REVENGE;

	private static readonly string DEFENDER_FAILED_REVENGE;

	public void Initialize(MatchResultSummary _result, bool _showFame)
	{
		// Kept for the handlers, which read it after Initialize returns.
		resultSummary = _result;
		userNameLabel.text = _result.attacker.name;
		userNameLabel.ArabicFix();
		userLevelLabel.text = _result.attacker.cityLevel.ToString();
		userPowerLabel.text = _result.attacker.totalPower.ToString();
		fameLabel.text = _result.attacker.fame.ToString();
		if (_showFame)
		{
			gameOffsetGroup.gameObject.SetActive(true);
		}
		else
		{
			gameOffsetGroup.gameObject.SetActive(false);
		}
		if (_result.IAmTheWinner())
		{
			wonOrLostTitle.text = RebornLocalization.Get(BATTLE_WON_KEY);
			wonOrLostTitle.ArabicFix();
			wonOrLostTitle.color = winnerTitleColor;
		}
		else
		{
			wonOrLostTitle.text = RebornLocalization.Get(BATTLE_LOST_KEY);
			wonOrLostTitle.ArabicFix();
			wonOrLostTitle.color = loserTitleColor;
		}
		RefreshClaimedStatus();
		// Both times are in UTC; a match 90 seconds ago passes 90f to the formatter, whose text
		// fills the DATE_AGO template.
		string arg = Task<TaskTypes>.GetSpecialFormatedTime((float)(DateTime.UtcNow - _result.matchDate.ToUniversalTime()).TotalSeconds);
		dateAgoLabel.text = RebornLocalization.Get(DATE_AGO_KEY, arg);
		dateAgoLabel.ArabicFix();
		// The stored difference is negated before display: 12 shows "-12", -5 shows "+5", and 0
		// shows "0".
		int fameDifference = -_result.attackerFameDiff;
		fameOffset.text = ((fameDifference > 0) ? $"+{fameDifference}" : fameDifference.ToString());
		// A winner never gets the revenge button and sees a message only when someone else avenged
		// the match. A loser sees success or failure if they were the avenger, otherwise the other
		// side's success. Only an unavenged loss with data valid for revenge enables the button.
		if (_result.IAmTheWinner())
		{
			revengeButton.interactable = false;
			if (_result.IsAvenged())
			{
				if (!_result.IAmTheAvenger())
				{
					revengeText.gameObject.SetActive(true);
					revengeText.text = RebornLocalization.Get(ATTACKER_FAILED_REVENGE, _result.attacker.name);
					revengeText.ArabicFix();
				}
				else
				{
					revengeText.gameObject.SetActive(false);
				}
			}
			else
			{
				revengeText.gameObject.SetActive(false);
			}
		}
		else if (_result.IsAvenged())
		{
			revengeButton.interactable = false;
			if (_result.IAmTheAvenger())
			{
				revengeText.gameObject.SetActive(true);
				if (_result.revengeSuccesful)
				{
					revengeText.text = RebornLocalization.Get(DEFENDER_SUCCESS_REVENGE);
					revengeText.ArabicFix();
				}
				else
				{
					revengeText.text = RebornLocalization.Get(DEFENDER_FAILED_REVENGE);
					revengeText.ArabicFix();
				}
			}
			else
			{
				revengeText.gameObject.SetActive(true);
				revengeText.text = RebornLocalization.Get(ATTACKER_SUCCESS_REVENGE, _result.attacker.name);
				revengeText.ArabicFix();
			}
		}
		else if (_result.attacker.DataIsValidForRevenge())
		{
			revengeButton.interactable = true;
			revengeText.gameObject.SetActive(false);
		}
		else
		{
			revengeButton.interactable = false;
			revengeText.gameObject.SetActive(false);
		}
		// Replay stays off until ConfigureMatchResultInfo loads a result that has a replay from
		// the same compatibility version.
		replayButton.interactable = false;
		for (int i = 0; i < enemyInfos.Length; i++)
		{
			enemyInfos[i].Toggle(false);
		}
		replayButton.OnClickEvent += ReplayButton_OnClickEvent;
		revengeButton.OnClickEvent += RevengeButton_OnClickEvent;
		claimRewardsButton.OnClickEvent += ClaimRewardsButton_OnClickEvent;
		thumbnailParentAutoHide.OnShown += ThumbnailParentAutoHide_OnShown;
	}

	/// <summary>
	/// Hiding deactivates every fighter slot; showing requests the detailed match file by uploadId.
	/// </summary>
	private void ThumbnailParentAutoHide_OnShown(bool _shown)
	{
		if (!_shown)
		{
			foreach (MultiplayerResultEnemyInfo multiplayerResultEnemyInfo in enemyInfos)
			{
				multiplayerResultEnemyInfo.gameObject.SetActive(false);
			}
			return;
		}
		MultiplayerEventsController.Instance.TryGetMatchResultsFile(resultSummary.uploadId, delegate(MatchResult _matchResult)
		{
			// The request may complete after the window has destroyed this row; Unity's overloaded
			// == makes a destroyed component equal null, so the callback stops here.
			if (this == null)
			{
				return;
			}
			if (_matchResult != null)
			{
				ConfigureMatchResultInfo(_matchResult);
			}
			else
			{
				replayButton.interactable = false;
			}
		});
	}

	/// <summary>
	/// The claim goes through the controller first, RefreshClaimedStatus then reads rewardClaimed
	/// to swap the buttons, and the save runs last.
	/// </summary>
	private void ClaimRewardsButton_OnClickEvent(GameObject _source)
	{
		MultiplayerEventsController.Instance.ClaimOnlineMatchReward(resultSummary);
		RefreshClaimedStatus();
		SaveGameManager.Instance.SaveGame();
	}

	private void RevengeButton_OnClickEvent(GameObject _source)
	{
		GFFWindow.CloseAll(null);
		GameFSM.Instance.GoToRevengeCombat(resultSummary);
	}

	private void ReplayButton_OnClickEvent(GameObject _source)
	{
		if (detailedResult == null)
		{
			return;
		}
		GFFWindow.CloseAll(null);
		EventTracker.Instance.ReplayStartedEvent(detailedResult);
		GameFSM.Instance.GoToCombatReplay(detailedResult);
	}

	/// <summary>
	/// Exactly one of the claimed, claim and no-reward buttons ends up active; an unclaimed summary
	/// worth 3 hard coins shows the claim button labelled "+3", and one worth 0 shows no-reward.
	/// </summary>
	private void RefreshClaimedStatus()
	{
		if (resultSummary.rewardClaimed)
		{
			claimedRewardsButton.gameObject.SetActive(true);
			claimRewardsButton.gameObject.SetActive(false);
			noRewardButton.gameObject.SetActive(false);
			return;
		}
		int hardCoins = MatchsFactory.Instance.GetHardsCoindsForOnlineMatchs(resultSummary);
		if (hardCoins > 0)
		{
			claimRewardsButton.gameObject.SetActive(true);
			hardCoinsQuantityLabel.text = $"+{hardCoins}";
			claimedRewardsButton.gameObject.SetActive(false);
			noRewardButton.gameObject.SetActive(false);
		}
		else
		{
			noRewardButton.gameObject.SetActive(true);
			claimRewardsButton.gameObject.SetActive(false);
			claimedRewardsButton.gameObject.SetActive(false);
		}
	}

	public void Close()
	{
		foreach (MultiplayerResultEnemyInfo multiplayerResultEnemyInfo in enemyInfos)
		{
			multiplayerResultEnemyInfo.Close();
		}
		// Overwrites the local MatchResult save slot with null and removes the thumbnail
		// subscription so later show events skip this row.
		LocalSaveGame<MatchResult>.OverwriteData(null);
		thumbnailParentAutoHide.OnShown -= ThumbnailParentAutoHide_OnShown;
	}

	private void ConfigureMatchResultInfo(MatchResult _detailedMatchResult)
	{
		// A missing result, winner, loser or snapshot shows the error state and leaves
		// detailedResult unset, so replay stays unavailable.
		if (_detailedMatchResult == null)
		{
			ConfigureIfError("[ERROR] Corrupt MatchResult. DetailedMatchResult is null");
			return;
		}
		if (_detailedMatchResult != null && _detailedMatchResult.winner == null)
		{
			ConfigureIfError("[ERROR] Corrupt MatchResult. Winner is null");
			return;
		}
		if (_detailedMatchResult != null && _detailedMatchResult.loser == null)
		{
			ConfigureIfError("[ERROR] Corrupt MatchResul. Loser is null");
			return;
		}
		if (_detailedMatchResult != null && _detailedMatchResult.matchSnapshot == null)
		{
			ConfigureIfError("[ERROR] Corrupt MatchResul. MatchSnapshot is null");
			return;
		}
		detailedResult = _detailedMatchResult;
		bool sameVersion = GameFSM.Instance.compatibilityVersion == _detailedMatchResult.matchSnapshot.compatibilityVersion;
		bool hasReplay = _detailedMatchResult.replayInfo != null && _detailedMatchResult.replayInfo.ThereIsReplay();
		replayButton.interactable = (sameVersion && hasReplay);
		// Shows the other side: the loser's fighters if this user won, otherwise the winner's.
		MatchSnapshot.MatchPlayerInfo matchPlayerInfo = (!_detailedMatchResult.IAmTheWinner()) ? _detailedMatchResult.GetWinnerInfo() : _detailedMatchResult.GetLoserInfo();
		int index = 0;
		// Fighters fill slots in dictionary enumeration order, so their count must not exceed
		// enemyInfos.Length.
		foreach (KeyValuePair<string, FighterData> current in matchPlayerInfo.fighters)
		{
			enemyInfos[index].gameObject.SetActive(true);
			enemyInfos[index].Initialize(current.Value, matchPlayerInfo.fighterStatBonus, _detailedMatchResult.matchSnapshot.date.ToString());
			index++;
		}
		// Leftover slots get their background turned off; for example, indices 3 and 4 of five
		// when there are three fighters.
		for (; index < enemyInfos.Length; index++)
		{
			enemyInfos[index].ToggleBackground(false);
		}
	}

	/// <summary>
	/// Turns every slot's background on to mark the detailed result as unusable.
	/// </summary>
	private void ConfigureIfError(string _error)
	{
		for (int i = 0; i < enemyInfos.Length; i++)
		{
			enemyInfos[i].ToggleBackground(true);
		}
	}

	/// <summary>
	/// Assigns the localization keys passed to RebornLocalization.Get.
	/// </summary>
	static MultiplayerResultInfo()
	{
		BATTLE_WON_KEY = "BATTLE_WON_TITLE";
		BATTLE_LOST_KEY = "BATTLE_LOST_TITLE";
		DATE_AGO_KEY = "DATE_AGO";
		ATTACKER_FAILED_REVENGE = "ATTACKER_FAILED_REVENGE";
		ATTACKER_SUCCESS_REVENGE = "ATTACKER_SUCCESS_REVENGE";
		DEFENDER_FAILED_REVENGE = "DEFENDER_FAILED_REVENGE";
		DEFENDER_SUCCESS_REVENGE = "DEFENDER_SUCCESS_REVENGE";
	}
}
