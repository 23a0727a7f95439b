/*
 * Shows the clan war entry in the multiplayer events list. It switches between the clan and
 * no-clan groups, shows the clan level and a ranking fetched asynchronously, and sets the main
 * button to either enter the clan war scene or open the info window. Initialize runs the base
 * setup, fills the clan details, requests the leaderboard and then calls InitInfo. InitInfo runs
 * again on every ClanWarsManager state change while the object is enabled. The last ranking
 * received is kept in a static field shared by all instances, so a new entry shows it at once
 * until its own request answers.
 */
using System;
using UnityEngine;
public partial class MultiplayerEventClanWarInfo : MultiplayerEventInfo
{
	/// <summary>
	/// -1 means no successful leaderboard reply has arrived yet; while it stays below zero the
	/// league text is left empty.
	/// </summary>
	private static int m_lastRanking = -1;

	public override void Initialize(MultiplayerEvent _multiplayerEvent, DateTime? _serverDateTime, Action<MultiplayerEvent> _infoButtonAction, Action<MultiplayerEvent, bool, MatchDifficulties> _enterCombatAction, Action<MultiplayerEvent> _configureAction)
	{
		base.Initialize(_multiplayerEvent, _serverDateTime, _infoButtonAction, _enterCombatAction, _configureAction);
		bool hasClan = Clan.HasClan;
		m_hasClanGroup.SetActive(hasClan);
		m_noClanGroup.SetActive(!hasClan);
		if (hasClan)
		{
			int level = Clan.GetLevel();
			// A level below 1 is shown as 1, so a level of 0 displays "1".
			if (level < 1)
			{
				level = 1;
			}
			m_levelText.text = level.ToString();
			if (m_lastRanking < 0)
			{
				m_leagueText.text = string.Empty;
			}
			else
			{
				m_leagueText.text = m_lastRanking.ToString();
			}
			GFFOnlineManager.Instance.GetClanLeaderboard(Clan.Current.teamId, 1, delegate(global::System.Collections.Generic.List<Clan> clans, int ranking, bool success)
			{
				// The reply can arrive after this component is destroyed; Unity's overloaded
				// equality makes a destroyed object compare equal to null, so this stops writes to
				// its texts.
				if (this == null)
				{
					return;
				}
				if (success)
				{
					// A ranking below 1 is shown as a dash, but the value is still stored for the
					// next Initialize.
					m_leagueText.text = ((ranking >= 1) ? ranking.ToString() : "-");
					m_lastRanking = ranking;
				}
			});
		}
		// Runs whether or not the player has a clan, because the button text depends only on the
		// war state.
		InitInfo();
	}

	private void OnEnable()
	{
		goToClanWarSceneButton.OnClickEvent += GoToClanWarSceneButton_OnClickEvent;
		// OnStateChange is reached through the type, so the matching removal in OnDisable keeps
		// the static event from holding on to this instance.
		ClanWarsManager.OnStateChange += ClanWarsManager_OnStateChange;
	}

	private void OnDisable()
	{
		goToClanWarSceneButton.OnClickEvent -= GoToClanWarSceneButton_OnClickEvent;
		ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
	}

	protected override void Info_OnClickEvent(GameObject _source)
	{
		if (Clan.Current == null)
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(CLAN_WARS_MUST_HAVE_CLAN_ERROR), true);
		}
		else
		{
			CityHud.Instance.clanWarInfoWindow.Open();
		}
	}

	private void InitInfo()
	{
		// Combat is possible only in the InWar or InPreview states; any other state turns the main
		// button into an info link.
		canCombat = ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar || ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview;
		if (canCombat)
		{
			goToClanWarsButtonText.text = RebornLocalization.Get(GO_TO_CLAN_WARS_BUTTON_COMBAT);
			goToClanWarsButtonText.ArabicFix();
			timeLeft.SetActive(true);
		}
		else
		{
			goToClanWarsButtonText.text = RebornLocalization.Get(GO_TO_CLAN_WARS_BUTTON_NO_COMBAT);
			goToClanWarsButtonText.ArabicFix();
			timeLeft.SetActive(false);
		}
		// These base buttons stay hidden in every state, because this entry routes everything
		// through its own go-to button.
		enterCombatButton.gameObject.SetActive(false);
		configureButton.gameObject.SetActive(false);
		errorGameObject.SetActive(false);
	}

	private void ClanWarsManager_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
	{
		InitInfo();
	}

	private void GoToClanWarSceneButton_OnClickEvent(GameObject _source)
	{
		if (Clan.Current == null)
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(CLAN_WARS_MUST_HAVE_CLAN_ERROR), true);
			return;
		}
		if (canCombat)
		{
			EventTracker.Instance.UIInteraction("GoTo", "ClanWars", "Scene");
			GFFWindow.CloseAll(null);
			GameFSM.Instance.GoToClanWarsScene();
		}
		else
		{
			CityHud.Instance.clanWarInfoWindow.Open();
		}
	}

	public void OnRankingButtonClicked(GameObject _target)
	{
		CityHud.Instance.clanRankingWindow.Open(false);
		EventTracker.Instance.UIInteraction("Button", "MultiplayerEventClanWarInfo", "ClanRanking");
	}
}
