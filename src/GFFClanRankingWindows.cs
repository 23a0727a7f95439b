/*
 * Shows clan leaderboards in a window: the current global ranking, a country ranking, and the
 * previous season's global ranking. Each Get* method clears the rows, highlights the chosen tab
 * button and starts an asynchronous request through GFFOnlineManager. Its callback turns each
 * returned Clan into a cloned row through SetLeaderBoard. The isGettingLeaderBoard and isCleaning
 * flags make new requests return early while one is pending or rows are being destroyed. A looping
 * DOTween fill animation drives the loading indicator, and Update refreshes a season countdown
 * every frame.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameSparks.Api.Responses;
using HSMiniJSON;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFClanRankingWindows : GFFWindow
{
	/// <summary>
	/// Local leaderboard names are built as "CLAN_RANKING" + this suffix + country, so country "ES"
	/// gives "CLAN_RANKING.COUNTRY.ES".
	/// </summary>
	static GFFClanRankingWindows()
	{
		LOCAL_LEADERBOARD_SUFIX = ".COUNTRY.";
	}

	protected override void OnEnable()
	{
		// The row is a hidden template that SetLeaderBoard clones, so it is turned off before the
		// window becomes visible.
		this.row.gameObject.SetActive(false);
		base.OnEnable();
		// Each subscription here has a matching unsubscription in OnDisable, so repeated enable
		// cycles do not stack duplicate handlers.
		this.globalButton.OnClickEvent += this.OnGlobalButtonClicked;
		this.localButton.OnClickEvent += this.OnLocalButtonClicked;
		this.viewPreviousRankingButton.OnClickEvent += this.ViewPreviousRankingButton_OnClickEvent;
	}

	protected override void OnDisable()
	{
		this.globalButton.OnClickEvent -= this.OnGlobalButtonClicked;
		this.localButton.OnClickEvent -= this.OnLocalButtonClicked;
		this.viewPreviousRankingButton.OnClickEvent -= this.ViewPreviousRankingButton_OnClickEvent;
		base.OnDisable();
	}

	/// <summary>
	/// Toggles between the previous and the current global ranking. The button label names the view
	/// the next click will show.
	/// </summary>
	private void ViewPreviousRankingButton_OnClickEvent(GameObject _source)
	{
		if (this.previousRankingVisible)
		{
			this.previousRankingVisible = false;
			this.GetLeaderBoardGlobal();
			this.previousButtonText.text = RebornLocalization.Get("_EXPLORE");
			this.previousButtonText.ArabicFix();
			return;
		}
		this.GetPreviousGlobalRanking();
		this.previousRankingVisible = true;
		this.previousButtonText.text = RebornLocalization.Get("GO_BACK");
		this.previousButtonText.ArabicFix();
	}

	public void OnGlobalButtonClicked(GameObject _target)
	{
		this.GetLeaderBoardGlobal();
	}

	public void OnLocalButtonClicked(GameObject _target)
	{
		this.GetLeaderBoardLocal();
	}

	private void Update()
	{
		// Refreshes the countdown text every frame, but only while a season is active.
		if (GameFSM.liveData.IsSeasonActive())
		{
			this.expirationDateString.text = this.GetExpirationDate();
		}
	}

	public void Open(bool _comingFromClanWindow)
	{
		// The local and global tab buttons are hidden here and never re-shown in this class. The
		// global ranking always loads first, and the past-leaderboard check runs alongside it.
		base.Open();
		this.comingFromClanWinow = _comingFromClanWindow;
		this.localButton.gameObject.SetActive(false);
		this.globalButton.gameObject.SetActive(false);
		this.CheckThereIsAPastLeaderboard();
		this.previousRankingVisible = false;
		this.CheckActiveLeague();
		this.TintAllButtons();
		this.GetLeaderBoardGlobal();
		this.GetClanTournamentPrizes();
		EventTracker.Instance.UIInteraction("OpenWindow", "ClanRanking", "GlobalLeaderBoard");
	}

	public override void Close(bool _withAnimation)
	{
		base.Close(_withAnimation);
		// Returns to the clan window only if the ranking was opened from it and the close is not
		// part of closing every window.
		if (this.comingFromClanWinow && !GFFWindow.closingAll)
		{
			CityHud.Instance.clanWindow.Open(true);
		}
		this.CleanGrid();
	}

	public void GetLeaderBoardGlobal()
	{
		// Clicks are ignored while rows are being destroyed or while an earlier request is still
		// pending.
		if (this.isCleaning)
		{
			return;
		}
		if (this.isGettingLeaderBoard)
		{
			return;
		}
		this.CleanGrid();
		this.TintAllButtons();
		// TintAllButtons resets every tab to the disabled sprite first, so only the selected tab
		// shows the enabled sprite.
		this.globalButton.GetComponent<Image>().overrideSprite = this.buttonEnableSprite;
		this.GetLeaderBoardWorld();
	}

	public void GetLeaderBoardLocal()
    {
		string leaderBoardName;
		if (this.isCleaning)
		{
			return;
		}
		if (this.isGettingLeaderBoard)
		{
			return;
		}
		this.CleanGrid();
		this.HideError();
		this.TintAllButtons();
		this.localButton.GetComponent<Image>().overrideSprite = this.buttonEnableSprite;
		// The country is resolved in order: cached field, then saved user info, then a server
		// request as the last resort.
		if (this.userCountry == null)
		{
			this.userCountry = GameFSM.userSaveGame.GetUserInfo().GetCountry();
		}
		if (this.userCountry == null)
		{
			GFFOnlineManager.Instance.GetPlayerCountry(delegate(string country, LogEventResponse responseCountry)
			{
				if (responseCountry.HasErrors)
				{
					this.errorContent.SetActive(true);
				}
				else
				{
					this.userCountry = country;
					// leaderBoardName is captured by the callback, so it is built here only after
					// the server returns the country.
					leaderBoardName = string.Format("{0}{1}{2}", "CLAN_RANKING", LOCAL_LEADERBOARD_SUFIX, this.userCountry);
					this.GetLeaderBoardCountry(leaderBoardName);
				}
			});
			return;
		}
		leaderBoardName = string.Format("{0}{1}{2}", "CLAN_RANKING", GFFClanRankingWindows.LOCAL_LEADERBOARD_SUFIX, this.userCountry);
		this.GetLeaderBoardCountry(leaderBoardName);
	}

	public void GetPreviousGlobalRanking()
	{
		if (this.isCleaning)
		{
			return;
		}
		if (this.isGettingLeaderBoard)
		{
			return;
		}
		this.CleanGrid();
		this.TintAllButtons();
		this.globalButton.GetComponent<Image>().overrideSprite = this.buttonEnableSprite;
		// Previous results come back as raw JSON strings, which GetListOfClans converts into Clan
		// objects. On failure the callback does nothing.
		GFFOnlineManager.Instance.GetLastLeaderboard("CLAN_RANKING", string.Empty, delegate(List<string> clansJson, bool success)
		{
			if (success)
			{
				if (!this.IsOpened)
				{
					return;
				}
				this.ToggleLoading(false, string.Empty);
				bool anyClanShown = false;
				List<Clan> listOfClans = this.GetListOfClans(clansJson);
				foreach (Clan _data in listOfClans)
				{
					if (!this.IsOpened)
					{
						return;
					}
					anyClanShown = true;
					// Passing true disables the visit-clan action on each row of the past ranking.
					this.SetLeaderBoard(_data, true);
				}
				if (!anyClanShown)
				{
					this.errorContent.SetActive(true);
				}
				// This request does not set isGettingLeaderBoard; it is cleared here all the same.
				this.isGettingLeaderBoard = false;
				this.leaguePrizesComponent.SetActive(true);
				this.previousLeagueComponent.SetActive(true);
			}
		});
	}

	public void CheckActiveLeague()
	{
		if (GameFSM.liveData.seasonEnd == DateTime.MinValue)
		{
			this.leagueTimeComponent.gameObject.SetActive(false);
		}
	}

	public void GetLeaderBoardCountry(string leaderBoardCountry)
	{
		// Without a clan no request is made, so the busy flag stays untouched.
		if (!Clan.HasClan)
		{
			return;
		}
		// This flag blocks any new Get* request until this one returns.
		this.isGettingLeaderBoard = true;
		GFFOnlineManager.Instance.GetClanLeaderboard(Clan.Current.teamId, this.PAGE_SIZE, delegate(List<Clan> clans, int ranking, bool success)
		{
			// The flag is cleared before the success check, so a failed request also unblocks
			// later clicks.
			this.isGettingLeaderBoard = false;
			if (success)
			{
				if (!this.IsOpened)
				{
					return;
				}
				this.ToggleLoading(false, string.Empty);
				bool anyClanShown = false;
				foreach (Clan _data in clans)
				{
					if (!this.IsOpened)
					{
						return;
					}
					anyClanShown = true;
					this.SetLeaderBoard(_data, false);
				}
				if (!anyClanShown)
				{
					this.errorContent.SetActive(true);
				}
				this.isGettingLeaderBoard = false;
				// Prize and previous-league panels are hidden for country results and shown again
				// by the global paths.
				this.leaguePrizesComponent.SetActive(false);
				this.previousLeagueComponent.SetActive(false);
			}
		}, leaderBoardCountry);
	}

	public void GetLeaderBoardWorld()
	{
		this.isGettingLeaderBoard = true;
		// An empty team id still lets players without a clan request the world leaderboard.
		string _teamID = string.Empty;
		if (Clan.Current != null)
		{
			_teamID = Clan.Current.teamId;
		}
		GFFOnlineManager.Instance.GetClanLeaderboard(_teamID, this.PAGE_SIZE, delegate(List<Clan> clans, int ranking, bool success)
		{
			this.isGettingLeaderBoard = false;
			if (success)
			{
				if (!this.IsOpened)
				{
					return;
				}
				this.ToggleLoading(false, string.Empty);
				bool anyClanShown = false;
				foreach (Clan _data in clans)
				{
					if (!this.IsOpened)
					{
						return;
					}
					anyClanShown = true;
					this.SetLeaderBoard(_data, false);
				}
				if (!anyClanShown)
				{
					this.errorContent.SetActive(true);
				}
				this.isGettingLeaderBoard = false;
				this.leaguePrizesComponent.SetActive(true);
			}
		});
	}

	public void SetLeaderBoard(Clan _data, bool _previousRank)
	{
		UIClanOverview uiclanOverview = UnityEngine.Object.Instantiate<UIClanOverview>(this.row);
		uiclanOverview.gameObject.SetActive(true);
		// Passing false keeps the clone's local layout values when it joins the template's parent.
		uiclanOverview.transform.SetParent(this.row.transform.parent, false);
		uiclanOverview.RefreshContent(_data);
		if (_previousRank)
		{
			uiclanOverview.DisableVisitClan(true);
		}
		else
		{
			uiclanOverview.DisableVisitClan(false);
		}
		// Rows alternate colour by rank parity: even ranks get colorPar and odd ranks get
		// colorImpar. The player's own clan then overrides both with colorActiveUser.
		if (_data.leaderboardRank % 2 == 0)
		{
			uiclanOverview.GetComponent<Image>().color = this.colorPar;
		}
		else
		{
			uiclanOverview.GetComponent<Image>().color = this.colorImpar;
		}
		if (Clan.HasClan && _data.teamId == Clan.Current.teamId)
		{
			uiclanOverview.GetComponent<Image>().color = this.colorActiveUser;
		}
		this.row.gameObject.SetActive(false);
		// Every clone is recorded in garbage so that CleanGrid can destroy it before the next
		// load.
		this.garbage.Add(uiclanOverview.gameObject);
	}

	public void CleanGrid()
	{
		// While this flag is set, every Get* method returns early without starting a request.
		this.isCleaning = true;
		this.previousRankingVisible = false;
		for (int i = 0; i < this.garbage.Count; i++)
		{
			UnityEngine.Object.Destroy(this.garbage[i].gameObject);
		}
		this.isCleaning = false;
	}

	private void ToggleLoading(bool _toggle, string _error = "")
	{
		this.loading.gameObject.SetActive(_toggle);
		if (_toggle)
		{
			// Showing the spinner starts the looping fill animation and clears any previous error
			// text.
			this.PlayLoading();
			this.error.text = string.Empty;
		}
		else
		{
			// Stopping uses the tween id set in PlayLoading, which ends the self-restarting loop.
			DG.Tweening.DOTween.Kill(this, false);
			this.error.text = RebornLocalization.Get(_error);
			this.error.ArabicFix();
		}
	}

	private void PlayLoading()
	{
		float from;
		float to;
		Ease ease;
		// Each cycle flips the fill direction. Clockwise starts empty and fills to 1 with InCubic,
		// and counter-clockwise starts full and drains to 0 with OutCubic.
		this.loading.fillClockwise = !this.loading.fillClockwise;
		if (this.loading.fillClockwise)
		{
			from = 1f;
			to = 0f;
			ease = Ease.InCubic;
		}
		else
		{
			from = 0f;
			to = 1f;
			ease = Ease.OutCubic;
		}
		DG.Tweening.DOTween.Kill(this, false);
		this.loading.fillAmount = to;
		// Each tween lasts 0.9 seconds and calls PlayLoading again when it completes, so the
		// animation runs until DOTween.Kill(this) is called.
		DOTween.To(() => this.loading.fillAmount, delegate(float x)
		{
			this.loading.fillAmount = x;
		}, from, 0.9f).SetId(this).SetEase(ease).OnComplete(new DG.Tweening.TweenCallback(this.PlayLoading));
	}

	public void HideError()
	{
		this.errorContent.SetActive(false);
	}

	public void TintAllButtons()
	{
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i].GetComponent<Image>().overrideSprite = this.buttonDisableSprite;
		}
	}

	public void GetClanTournamentPrizes()
	{
		// Nothing is written when rewards are absent or empty. Otherwise the amounts for reward
		// indexes 0, 1 and 2 fill the three prize labels.
		if (this.clanRewards != null && this.clanRewards.rewards.Count > 0)
		{
			this.clanPrize1.text = this.clanRewards.GetAmountOfReward(0).ToString();
			this.clanPrize2.text = this.clanRewards.GetAmountOfReward(1).ToString();
			this.clanPrize3.text = this.clanRewards.GetAmountOfReward(2).ToString();
		}
	}

	public List<Clan> GetListOfClans(List<string> clansJson)
	{
		List<Clan> list = new List<Clan>();
		foreach (string clanJson in clansJson)
		{
			Clan clan = new Clan();
			Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(clanJson);
			// Every key except "xp" is read with the dictionary indexer, which throws
			// KeyNotFoundException if the key is absent. Convert.ToInt32 accepts whichever numeric
			// type the JSON parser produced.
			clan.teamId = (string)dictionary["id"];
			clan.teamName = (string)dictionary["name"];
			clan.leaderboardRank = Convert.ToInt32(dictionary["ranking"]);
			clan.bannerBase64 = (string)dictionary["banner"];
			clan.totalFame = Convert.ToInt32(dictionary["SCORE1"]);
			if (dictionary.ContainsKey("xp"))
			{
				clan.xp = Convert.ToInt32(dictionary["xp"]);
			}
			clan.Refresh();
			int memberCount = Convert.ToInt32(dictionary["memberCount"]);
			List<ClanMember> members = new List<ClanMember>();
			// Builds memberCount + 1 placeholder members, because the loop runs while i <= memberCount.
			// For example, memberCount 3 gives 4 empty ClanMember objects, so any count taken from
			// members is one higher than the stored value. Only the list length is filled in; no
			// member data is set.
			for (int i = 0; i <= memberCount; i++)
			{
				members.Add(new ClanMember());
			}
			clan.members = members;
			list.Add(clan);
		}
		return list;
	}

	public void CheckThereIsAPastLeaderboard()
	{
		// The previous-ranking button stays hidden unless the request for a past leaderboard
		// succeeds.
		this.previousLeagueComponent.SetActive(false);
		GFFOnlineManager.Instance.GetLastLeaderboard("CLAN_RANKING", string.Empty, delegate(List<string> clansJson, bool success)
		{
			// Unity's overloaded equality makes a destroyed window compare equal to null, so a
			// callback arriving after destruction exits here.
			if (this == null)
			{
				return;
			}
			if (success)
			{
				this.previousLeagueComponent.SetActive(true);
				this.previousButtonText.text = RebornLocalization.Get("_EXPLORE");
				this.previousButtonText.ArabicFix();
			}
		});
	}

	public string GetExpirationDate()
	{
		TimeSpan timeSpan = GameFSM.liveData.GetSeasonExpirationDate() - TimeManager.Instance.GetServerTime();
		double totalSeconds = timeSpan.TotalSeconds;
		// Builds a zero-padded countdown, so 1 day, 3 hours, 5 minutes and 9 seconds become "1d
		// 03h 05m 09s". The day part is dropped when days is 0, giving "03h 05m 09s".
		TimeSpan remaining = TimeSpan.FromSeconds(totalSeconds);
		string formatted = string.Empty;
		int days = remaining.Days;
		int hours = remaining.Hours;
		if (days > 0)
		{
			formatted = days + "d ";
		}
		if (hours < 10)
		{
			formatted += "0";
		}
		formatted = formatted + hours + "h ";
		if (remaining.Minutes < 10)
		{
			formatted += "0";
		}
		formatted = formatted + remaining.Minutes + "m ";
		if (remaining.Seconds < 10)
		{
			formatted += "0";
		}
		return formatted + remaining.Seconds + "s";
	}
}
