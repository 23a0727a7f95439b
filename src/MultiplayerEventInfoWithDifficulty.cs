/*
 * Drives a Unity panel for a weekly multiplayer tournament: a leaderboard, a countdown, a
 * minimum-score progress bar and, once the season ends, the final position with a prize claim.
 * RefreshContent is the hub; Initialize calls it, and Update calls it again once a server refresh
 * started after a claim has finished. The score last shown on the bar is stored in PlayerPrefs
 * under "MP_LAST_SCORE", so the bar can animate from that value up to the new score. Update runs
 * that animation each frame and then a two-second finish phase. A claim runs as a coroutine kept
 * in m_coroutine, so only one claim runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class MultiplayerEventInfoWithDifficulty : MultiplayerEventInfo
{
	/// <summary>
	/// m_lastRanking is static, so every instance shares it; -1 means no rank is known yet, and
	/// GetLeagueRanking then shows empty text until its callback stores a rank.
	/// </summary>
	static MultiplayerEventInfoWithDifficulty()
	{
		m_lastRanking = -1;
	}

	/// <summary>
	/// The timer text is rebuilt at most once per second, because UpdateTimer pushes m_nextUpdate
	/// one second ahead.
	/// </summary>
	private void Update()
	{
		if (Time.unscaledTime > this.m_nextUpdate)
		{
			UpdateTimer();
		}
		// A pending refresh is marked by a non-zero m_startedRefresh. Content is rebuilt only
		// after at least 0.5 s and once the server is no longer busy.
		if (m_startedRefresh > 0f && Time.unscaledTime - m_startedRefresh > 0.5f && !MultiplayerManager.Instance.WaitingForServer)
		{
			m_startedRefresh = 0f;
			m_refreshSpinner.SetActive(false);
			RefreshContent();
		}
		// The bar animation takes priority. The finish phase runs only after UpdateScoreBarAnim
		// has cleared m_updateScoreBar, which it does in the same frame that it sets
		// m_finishScoreBar.
		if (m_updateScoreBar)
		{
			UpdateScoreBarAnim();
			return;
		}
		if (m_finishScoreBar)
		{
			FinishScoreBar();
			return;
		}
	}

	public override void Initialize(MultiplayerEvent _multiplayerEvent, DateTime? _serverDateTime, Action<MultiplayerEvent> _infoButtonAction, Action<MultiplayerEvent, bool, MatchDifficulties> _enterCombatAction, Action<MultiplayerEvent> _configureAction)
	{
		base.Initialize(_multiplayerEvent, _serverDateTime, _infoButtonAction, _enterCombatAction, _configureAction);
		this.RefreshContent();
	}

	public override MatchDifficulties GetDifficulty()
	{
		return MatchDifficulties.NORMAL;
	}

	public void OnRankingButtonClicked(GameObject _target)
	{
		CityHud.Instance.rankingWindow.Open(this.m_leagueEvent);
		EventTracker.Instance.UIInteraction("Button", "MultiplayerEventInfoWithDifficulty", "Ranking");
	}

	/// <summary>
	/// A claim is accepted only while one of the two season-end panels is visible. A second click
	/// while the coroutine runs only shows an error.
	/// </summary>
	public void OnClaimButtonClicked()
	{
		if (this.m_endContent.activeInHierarchy || this.m_endContent2.activeInHierarchy)
		{
			if (this.m_coroutine == null)
			{
				this.m_coroutine = base.StartCoroutine(this.ClaimRewardCoroutine(false));
				return;
			}
			if (ErrorMessageManager.Instance != null)
			{
				ErrorMessageManager.Instance.ShowError("Already claiming prize!", true);
			}
		}
	}

	/// <summary>
	/// Works like the claim button, but the coroutine hides both end panels and passes silent on to
	/// AwardPrize.
	/// </summary>
	public void ClaimSilent()
	{
		if (this.m_endContent.activeInHierarchy || this.m_endContent2.activeInHierarchy)
		{
			if (this.m_coroutine == null)
			{
				this.m_coroutine = base.StartCoroutine(this.ClaimRewardCoroutine(true));
				return;
			}
			if (ErrorMessageManager.Instance != null)
			{
				ErrorMessageManager.Instance.ShowError("Already claiming prize!", true);
			}
		}
	}

	public void OnInfoButton()
	{
		// The info window opens only when no tutorial is active or no Tutorial instance exists.
		if (!(Tutorial.Instance != null) || !Tutorial.Instance.IsSomeTutorialActive())
		{
			if (CityHud.Instance != null)
			{
				CityHud.Instance.multiplayerInfoWindow.Open();
			}
		}
	}

	/// <summary>
	/// If the bar is still animating, the value reached so far is saved, so the next opening starts
	/// from there rather than from the old score.
	/// </summary>
	public override void OnClose()
	{
		if (this.m_updateScoreBar)
		{
			this.m_lastScore = this.m_scoreTmp;
			PlayerPrefs.SetInt("MP_LAST_SCORE", this.m_lastScore);
			PlayerPrefs.Save();
		}
	}

	private void RefreshContent()
	{
		// A negative m_lastScore is treated as not yet loaded, so it is read from PlayerPrefs,
		// defaulting to 0.
		if (this.m_lastScore < 0)
		{
			this.m_lastScore = PlayerPrefs.GetInt("MP_LAST_SCORE", 0);
			this.m_scoreTmp = this.m_lastScore;
		}
		bool seasonEnded = false;
		if (MultiplayerManager.Instance != null)
		{
			seasonEnded = MultiplayerManager.Instance.SeasonHasEnded;
			this.m_minScore = MultiplayerManager.Instance.MinScore;
		}
		if (!seasonEnded)
		{
			this.m_endContent.SetActive(false);
			this.m_endContent2.SetActive(false);
			this.m_rowsRoot.SetActive(true);
		}
		else
		{
			this.m_score = MultiplayerManager.Instance.Score;
			// If the server score is below the remembered score, the remembered value is lowered
			// so it is never above the current score.
			if (this.m_score < this.m_lastScore)
			{
				this.m_lastScore = this.m_score;
				PlayerPrefs.SetInt("MP_LAST_SCORE", this.m_lastScore);
				PlayerPrefs.Save();
			}
			// At or above the minimum, the rows and m_endContent are shown; below it,
			// m_endContent2 and the progress bar are shown instead.
			bool reachedMinScore = this.m_score >= this.m_minScore;
			this.m_endContent.SetActive(reachedMinScore);
			this.m_endContent2.SetActive(!reachedMinScore);
			this.m_rowsRoot.SetActive(reachedMinScore);
			if (!reachedMinScore)
			{
				this.RefreshProgressBar();
			}
		}
		this.enterCombatButton.buyButton.interactable = !seasonEnded;
		if (!seasonEnded)
		{
			// The pool of rows is built only on the first refresh and reused afterwards.
			if (this.m_rows.Count <= 0)
			{
				this.CreateRows();
			}
			this.RefreshRows(false);
			this.UpdateTimer();
		}
		else
		{
			this.SetupSeasonEndContent();
		}
		this.GetLeagueRanking();
	}

	private void CreateRows()
	{
		this.m_rowTemplate.SetActive(true);
		// Twenty rows are cloned, so leaderboard entries past the twentieth are skipped below. The
		// template is active while cloning so the clones start active, and it is hidden again
		// afterwards.
		for (int i = 0; i < 20; i++)
		{
			this.m_rows.Add(UnityEngine.Object.Instantiate<GameObject>(this.m_rowTemplate, this.m_rowTemplate.transform.parent).GetComponent<MultiplayerRow>());
		}
		this.m_rowTemplate.SetActive(false);
	}

	private void RefreshRows(bool animatePrizes = false)
	{
		this.m_titleText.text = RebornLocalization.Get("WEEKLY_TOURNAMENT");
		this.m_timerSection.gameObject.SetActive(true);
		List<ShardRowData> leaderboard = MultiplayerManager.Instance.Leaderboard;
		string userId = GameFSM.userSaveGame.GetUserInfo().GetUserId(false);
		if (leaderboard != null && leaderboard.Count > 0)
		{
			this.m_score = 0;
			int i = 0;
			while (i < leaderboard.Count)
			{
				// Finds the player's own entry; if there is none, m_score stays 0.
				if (leaderboard[i].m_playerId == userId)
				{
					this.m_score = leaderboard[i].m_score1;
					if (this.m_score < this.m_lastScore)
					{
						this.m_lastScore = this.m_score;
						PlayerPrefs.SetInt("MP_LAST_SCORE", this.m_lastScore);
						PlayerPrefs.Save();
						break;
					}
					break;
				}
				else
				{
					i++;
				}
			}
			// Prizes depend on m_lastScore, the value the bar shows, and not on m_score. They
			// therefore appear only after the bar animation reaches the minimum, when
			// FinishScoreBar calls RefreshRows(true).
			bool showPrizes = this.m_lastScore >= this.m_minScore;
			for (int j = 0; j < leaderboard.Count; j++)
			{
				if (j >= this.m_rows.Count)
				{
					continue;
				}
				ResourceTypes[] resourceTypes = null;
				int[] amounts = null;
				// Rankings are 1-based, so rank 1 reads Rewards[0]. Any rank outside the array
				// leaves resourceTypes and amounts null.
				int rewardIndex = leaderboard[j].m_ranking - 1;
				bool containsThisPlayer = leaderboard[j].m_playerId == userId;
				if (showPrizes && rewardIndex >= 0 && rewardIndex < MultiplayerManager.Instance.Rewards.Length)
				{
					MultiplayerPrize multiplayerPrize = MultiplayerManager.Instance.Rewards[rewardIndex];
					resourceTypes = multiplayerPrize.GetResourceTypes();
					amounts = multiplayerPrize.GetAmounts();
				}
				this.m_rows[j].Initialize(leaderboard[j].m_playerId, leaderboard[j].m_playerName, leaderboard[j].m_ranking, leaderboard[j].m_score1, resourceTypes, amounts, containsThisPlayer, showPrizes, animatePrizes);
				// Rows that are already active are left alone; only inactive ones are switched on.
				if (this.m_rows[j].gameObject.activeSelf)
				{
					continue;
				}
				this.m_rows[j].gameObject.SetActive(true);
			}
			// Rows beyond the current entry count are hidden, for example rows 15 to 19 when there
			// are 15 entries.
			if (leaderboard.Count < this.m_rows.Count)
			{
				for (int k = leaderboard.Count; k < this.m_rows.Count; k++)
				{
					this.m_rows[k].gameObject.SetActive(false);
				}
			}
			this.m_errorMessage.enabled = false;
			this.enterCombatButton.buyButton.interactable = true;
			this.RefreshProgressBar();
			return;
		}
		// With a null or empty leaderboard, all rows and sections are hidden and combat is
		// disabled. The error text shows only while the season is still running.
		this.HideAllRows();
		this.m_timerSection.SetActive(false);
		this.m_progressSection.SetActive(false);
		this.enterCombatButton.buyButton.interactable = false;
		if (MultiplayerManager.Instance != null && MultiplayerManager.Instance.SeasonHasEnded)
		{
			this.m_errorMessage.enabled = false;
		}
		else
		{
			this.m_errorMessage.enabled = true;
		}
	}

	private void RefreshProgressBar()
	{
		bool reachedMinScore = this.m_lastScore >= this.m_minScore;
		// The completion marker starts hidden; only UpdateScoreBarAnim shows it, when the score
		// crosses the minimum.
		this.m_progressComplete.SetActive(false);
		this.m_progressComplete2.SetActive(reachedMinScore);
		// The animation starts only when the new score is above the remembered one and the
		// remembered one is still below the minimum. The bar is then drawn at the old value first
		// and rises from there.
		if (this.m_score > this.m_lastScore && this.m_lastScore < this.m_minScore)
		{
			this.m_updateScoreBar = true;
			this.m_startBarAnim = Time.unscaledTime;
			this.SetScrollSize(true);
		}
		else
		{
			this.SetScrollSize(reachedMinScore);
		}
		this.m_progressSection.SetActive(!reachedMinScore);
		this.SetBarScoreValue(this.m_lastScore);
	}

	/// <summary>
	/// Switches between two fixed layouts. With false, the rows area sits at y 62.5 and is 97.2
	/// units shorter than with true.
	/// </summary>
	private void SetScrollSize(bool anyPrizes)
	{
		RectTransform target = this.m_rowsRoot.GetComponent<RectTransform>();
		if (anyPrizes)
		{
			target.anchoredPosition = new Vector2(0f, 7f);
			target.sizeDelta = new Vector2(0f, -176f);
			return;
		}
		target.anchoredPosition = new Vector2(0f, 62.5f);
		target.sizeDelta = new Vector2(0f, -273.2f);
	}

	private void SetBarScoreValue(int score)
	{
		// Width is 52 + 600 × score / minimum. With a minimum of 1000 and a score of 250 this
		// gives 52 + 150 = 202. Both bars share this width and keep m_progressBar's height.
		this.m_progressBar2.rectTransform.sizeDelta = new Vector2(52f + 600f * (score * 1f / this.m_minScore), this.m_progressBar.rectTransform.sizeDelta.y);
		// At score 0 both bars are hidden rather than drawn at the 52-unit base width.
		this.m_progressBar.enabled = score > 0;
		this.m_progressBar2.enabled = score > 0;
		this.m_progressText.text = string.Format("{0} / {1}", score, this.m_minScore);
		this.m_progressText2.text = string.Format("{0} / {1}", score, this.m_minScore);
		this.m_progressBar.rectTransform.sizeDelta = new Vector2(52f + 600f * (score * 1f / this.m_minScore), this.m_progressBar.rectTransform.sizeDelta.y);
	}

	private void SetupSeasonEndContent()
	{
		this.HideAllRows();
		this.m_progressSection.SetActive(false);
		// With no manager or no reward list, it returns after hiding rows, leaving titles and
		// reward slots as they were.
		if (MultiplayerManager.Instance == null)
		{
			return;
		}
		if (MultiplayerManager.Instance.Rewards == null || MultiplayerManager.Instance.Rewards.Length <= 0)
		{
			return;
		}
		this.m_errorMessage.enabled = false;
		this.m_titleText.text = RebornLocalization.Get("TOURNAMENT_ENDED");
		this.m_finalPosition.text = RebornLocalization.Get("FINAL_POSITION").Replace("[VALUE]", MultiplayerManager.Instance.SeasonRanking.ToString());
		// If the localized text equals the key, the lookup found no entry, so an English fallback
		// is written instead.
		if (this.m_finalPosition.text == "FINAL_POSITION")
		{
			this.m_finalPosition.text = string.Format("Final Position: #{0}", MultiplayerManager.Instance.SeasonRanking.ToString());
		}
		ResourceTypes[] rewardTypes = null;
		int[] rewardAmounts = null;
		int rewardIndex = MultiplayerManager.Instance.SeasonRanking - 1;
		int rewardCount = 0;
		if (rewardIndex >= 0 && rewardIndex < MultiplayerManager.Instance.Rewards.Length)
		{
			MultiplayerPrize multiplayerPrize = MultiplayerManager.Instance.Rewards[rewardIndex];
			rewardTypes = multiplayerPrize.GetResourceTypes();
			rewardAmounts = multiplayerPrize.GetAmounts();
			rewardCount = rewardTypes.Length;
		}
		// With a prize, slots 0 to rewardCount−1 are filled and the rest hidden; reward entries
		// past the length of m_rewards are not shown. With no prize, the button reads next and all
		// slots are hidden.
		if (rewardCount > 0)
		{
			this.m_claimButtonText.text = RebornLocalization.Get("_CLAIM");
			this.m_noRewardsText.enabled = false;
			for (int i = 0; i < this.m_rewards.Length; i++)
			{
				this.m_rewards[i].gameObject.SetActive(i < rewardCount);
				if (i < rewardCount)
				{
					this.m_rewards[i].Initialize(rewardTypes[i], rewardAmounts[i]);
				}
			}
		}
		else
		{
			this.m_claimButtonText.text = RebornLocalization.Get("_NEXT");
			this.m_noRewardsText.enabled = true;
			for (int j = 0; j < this.m_rewards.Length; j++)
			{
				this.m_rewards[j].gameObject.SetActive(false);
			}
		}
		this.m_timerSection.gameObject.SetActive(false);
	}

	private void HideAllRows()
	{
		this.m_rowTemplate.gameObject.SetActive(false);
		for (int i = 0; i < this.m_rows.Count; i++)
		{
			this.m_rows[i].gameObject.SetActive(false);
		}
	}

	private void UpdateTimer()
	{
		TimeSpan timeLeft = MultiplayerManager.Instance.TimeLeft;
		// A negative time left shows "-". Otherwise the largest non-zero unit chooses the format:
		// 1 day 3 hours gives "1d 3h 0m 5s", and 45 minutes gives "45m 0s".
		if (timeLeft.TotalMinutes >= 0.0)
		{
			if (timeLeft.Days > 0)
			{
				this.m_timeLeftText.text = string.Format("{0}d {1}h {2}m {3}s", new object[]
				{
					timeLeft.Days,
					timeLeft.Hours,
					timeLeft.Minutes,
					timeLeft.Seconds
				});
			}
			else if (timeLeft.Hours > 0)
			{
				this.m_timeLeftText.text = string.Format("{0}h {1}m {2}s", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			}
			else
			{
				this.m_timeLeftText.text = string.Format("{0}m {1}s", timeLeft.Minutes, timeLeft.Seconds);
			}
		}
		else
		{
			this.m_timeLeftText.text = "-";
		}
		this.m_nextUpdate = Time.unscaledTime + 1f;
	}

	private void GetLeagueRanking()
	{
		int division = GameFSM.userSaveGame.GetUserInfo().GetDivision(false);
		this.m_leagueIcon.sprite = m_leagueEvent.GetDivisionInfoAtIndex(division).divisionSmallIcon;
		if (m_lastRanking < 0)
		{
			this.m_leagueText.text = string.Empty;
		}
		else
		{
			this.m_leagueText.text = m_lastRanking.ToString();
		}
		// The rank arrives through a callback. this == null uses Unity's overloaded comparison to
		// skip updating a panel that has been destroyed meanwhile.
		GFFOnlineManager.Instance.GetPositionInLeaderBoard("GENERAL_RANKING_LB", delegate(int rank)
		{
			if (this == null)
			{
				return;
			}
			this.m_leagueText.text = ((rank != -1) ? rank.ToString() : "-");
			// A rank of -1 is stored as well, so the next opening shows empty text until a new
			// answer arrives.
			m_lastRanking = rank;
		});
	}

	private IEnumerator ClaimRewardCoroutine(bool silent)
	{
		bool waiting = true;
		bool hasShard = false;
		// Eligibility is taken from m_score when the claim starts.
		bool eligible = this.m_score >= this.m_minScore;
		// The shard lookup gets five seconds of unscaled time before a network error is reported.
		float timeOut = 5f;
		if (silent)
		{
			this.m_endContent.SetActive(false);
			this.m_endContent2.SetActive(false);
		}
		GFFOnlineManager.Instance.FindShard(delegate(bool success)
		{
			waiting = false;
			if (success)
			{
				hasShard = true;
			}
		});
		// Polls each frame. On timeout m_coroutine is cleared, so the player can try again.
		while (waiting)
		{
			timeOut -= Time.unscaledDeltaTime;
			if (timeOut < 0f)
			{
				this.NetworkError();
				this.m_coroutine = null;
				yield break;
			}
			yield return null;
		}
		if (hasShard)
		{
			// A prize is awarded only if the player was eligible, the ranking maps into Rewards
			// and the prize has resource types. The tracking event fires even when the prize is
			// empty.
			if (eligible)
			{
				int rewardIndex = MultiplayerManager.Instance.SeasonRanking - 1;
				if (rewardIndex >= 0 && rewardIndex < MultiplayerManager.Instance.Rewards.Length)
				{
					MultiplayerPrize multiplayerPrize = MultiplayerManager.Instance.Rewards[rewardIndex];
					if (multiplayerPrize != null)
					{
						if (multiplayerPrize.GetResourceTypes().Length > 0)
						{
							multiplayerPrize.AwardPrize(silent);
						}
						if (EventTracker.Instance != null)
						{
							EventTracker.Instance.EndOfMultiplayerTournament(MultiplayerManager.Instance.SeasonRanking);
						}
					}
				}
			}
			// Any successful shard lookup resets the score and reloads server data, whether or not
			// a prize was given.
			this.StartRefresh();
		}
		else
		{
			this.NetworkError();
		}
		this.m_coroutine = null;
	}

	private void NetworkError()
	{
		if (ErrorMessageManager.Instance != null)
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_NETWORK"), true);
		}
	}

	/// <summary>
	/// Resets the remembered score to 0 and saves it, so the next season's bar animates up from
	/// zero. The spinner stays until Update sees the server finish.
	/// </summary>
	private void StartRefresh()
	{
		this.m_scoreTmp = 0;
		this.m_lastScore = 0;
		this.m_score = 0;
		PlayerPrefs.SetInt("MP_LAST_SCORE", this.m_lastScore);
		PlayerPrefs.Save();
		this.m_endContent.SetActive(false);
		this.m_endContent2.SetActive(false);
		this.m_refreshSpinner.SetActive(true);
		this.m_startedRefresh = Time.unscaledTime;
		MultiplayerManager.Instance.RefreshServerData();
	}

	private void UpdateScoreBarAnim()
	{
		// Duration is m_durationBarAnim per 250 points gained, at least m_durationBarAnim2 and at
		// most 1.25 s. For example, m_durationBarAnim 0.5 and a gain of 1000 give 2.0, which is
		// capped to 1.25.
		float scoreDiff = this.m_score - this.m_lastScore;
		float duration = this.m_durationBarAnim * (scoreDiff / 250f);
		duration = ((duration < this.m_durationBarAnim2) ? this.m_durationBarAnim2 : duration);
		duration = ((duration > 1.25f) ? 1.25f : duration);
		float progress = (Time.unscaledTime - this.m_startBarAnim) / duration;
		float barScore = Mathf.Lerp(this.m_lastScore * 1f, this.m_score * 1f, progress);
		bool crossedMinScore = false;
		if (barScore > this.m_score)
		{
			barScore = this.m_score * 1f;
		}
		// The bar stops at the minimum. Reaching it ends the animation at once, and it counts as a
		// crossing only if the old score was below the minimum.
		if (barScore >= this.m_minScore)
		{
			barScore = this.m_minScore;
			progress = 1f;
			crossedMinScore = (this.m_lastScore < this.m_minScore);
		}
		this.m_scoreTmp = Mathf.RoundToInt(barScore);
		this.SetBarScoreValue(this.m_scoreTmp);
		// On finishing, the real score becomes the remembered score and is saved.
		if (progress >= 1f)
		{
			this.m_lastScore = this.m_score;
			this.m_updateScoreBar = false;
			PlayerPrefs.SetInt("MP_LAST_SCORE", this.m_lastScore);
			PlayerPrefs.Save();
		}
		// On crossing, the completion marker is shown and the section's Animation plays. The
		// two-second finish phase starts only if that component exists, and the manager is asked
		// to refresh either way.
		if (crossedMinScore)
		{
			this.m_progressComplete.SetActive(true);
			Animation completeAnimation = this.m_progressSection.GetComponent<Animation>();
			if (completeAnimation != null)
			{
				completeAnimation.Play();
				this.m_finishScoreBar = true;
				this.m_startBarAnim = Time.unscaledTime;
			}
			if (MultiplayerManager.Instance != null)
			{
				MultiplayerManager.Instance.CallRefresh();
			}
		}
	}

	private void FinishScoreBar()
	{
		// After two seconds, the rows are redrawn with animated prizes. Because m_lastScore is now
		// at or above the minimum, the progress section is hidden.
		float progress = (Time.unscaledTime - this.m_startBarAnim) / 2f;
		if (progress >= 1f)
		{
			this.RefreshRows(true);
			this.RefreshProgressBar();
			this.m_finishScoreBar = false;
		}
	}
}
