/*
 * Drives a clan-war score panel that shows both teams' names, banners and scores, a laurel beside
 * the leader, the points each side gains per sample, and a countdown that Update refreshes every
 * frame. Initialize reads the live war from ClanWarsManager, while InitializePastWarScore fills
 * the same fields from a ClanWarsData snapshot and works out which side is the player's by
 * comparing team ids. Button handlers are subscribed in OnEnable and removed in OnDisable; on
 * click they resolve a clan and open the clan window of whichever HUD matches the current scene.
 */
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class ScoreSection : MonoBehaviour
{

	#region Editor fields

	[SerializeField]
	private RebornButton myTeamGoToClanButton;

	[SerializeField]
	private RebornButton enemyTeamGoToClanButton;

	[SerializeField]
	private UIClanBanner enemyFlag;

	[SerializeField]
	private Text enemyName;

	[SerializeField]
	private Text enemyScore;

	[SerializeField]
	private Text enemyCurrentScoreAdd;

	[SerializeField]
	private UIClanBanner myTeamFlag;

	[SerializeField]
	private Text myTeamName;

	[SerializeField]
	private Text myTeamScore;

	[SerializeField]
	private Text myTeamCurrentScoreAdd;

	[SerializeField]
	private GameObject myTeamLaurel;

	[SerializeField]
	private GameObject enemyLaurel;

	[SerializeField]
	private Text timeLeft;

	[SerializeField]
	private Text timeLeftTitle;

	#endregion Editor fields

	#region Unity events

	/// <summary>
	/// Paired with OnDisable, so a disabled panel receives no clicks and re-enabling does not
	/// attach a second handler.
	/// </summary>
	public void OnEnable()
	{
		if (enemyTeamGoToClanButton != null)
		{
			enemyTeamGoToClanButton.OnClickEvent += GoToClanWindowWithEnemyClan;
		}

		if (myTeamGoToClanButton != null)
		{
			myTeamGoToClanButton.OnClickEvent += GoToClanWindowWithMyClan;
		}
	}

	public void OnDisable()
	{
		if (enemyTeamGoToClanButton != null)
		{
			enemyTeamGoToClanButton.OnClickEvent -= GoToClanWindowWithEnemyClan;
		}

		if (myTeamGoToClanButton != null)
		{
			myTeamGoToClanButton.OnClickEvent -= GoToClanWindowWithMyClan;
		}
	}

	/// <summary>
	/// Runs every frame so the countdown keeps ticking, but only when both timer texts are
	/// assigned.
	/// </summary>
	private void Update()
	{
		if (timeLeftTitle != null && timeLeft != null)
		{
			ConfigureTimer();
		}
	}

	#endregion Unity events

	#region Custom methods

	/// <summary>
	/// Leaves the panel untouched when no manager instance exists. The player's banner level comes
	/// from Clan.GetLevel(), while the enemy's is calculated from its xp.
	/// </summary>
	public void Initialize()
	{
		if (ClanWarsManager.Instance == null)
		{
			return;
		}

		InitializeTime();

		var _myTeam = ClanWarsManager.Instance.MyTeam;
		if (_myTeam != null)
		{
			myTeamName.text = _myTeam.teamName;
			myTeamName.ArabicFix();
			myTeamFlag.RefreshContent(_myTeam.bannerBase64, Clan.GetLevel());
		}

		var _enemyTeam = ClanWarsManager.Instance.EnemyTeam;
		if (_enemyTeam != null)
		{
			enemyName.text = _enemyTeam.teamName;
			enemyName.ArabicFix();
			enemyFlag.RefreshContent(_enemyTeam.bannerBase64, Clan.CalculateLevel(_enemyTeam.xp));
		}

		// Called last so that scores, laurels and gain labels reflect the manager's current
		// totals.
		RefreshScore(ClanWarsManager.Instance.MyTeamScore, ClanWarsManager.Instance.EnemyTeamScore);
	}

	/// <summary>
	/// Returns when the player has no clan, since there is no team id to match against. Unlike
	/// Initialize, this sets no laurels, gain labels or timer.
	/// </summary>
	public void InitializePastWarScore(ClanWarsData _data)
	{
		ClanWarDetails.WarTeamData myTeam;
		ClanWarDetails.WarTeamData enemy;

		if (Clan.HasClan == false)
		{
			return;
		}

		// If side true carries the player's team id it is ours; otherwise the two sides are
		// swapped.
		if (_data.GetTeamData(true).teamId == Clan.Current.teamId)
		{
			myTeam = _data.GetTeamData(true);
			enemy = _data.GetTeamData(false);
		}
		else
		{
			myTeam = _data.GetTeamData(false);
			enemy = _data.GetTeamData(true);
		}

		if (myTeam != null)
		{
			myTeamName.text = myTeam.teamName;
			myTeamName.ArabicFix();
			myTeamFlag.RefreshContent(myTeam.bannerBase64, Clan.GetLevel());
			myTeamScore.text = myTeam.warPoints.ToString();
		}

		if (enemy != null)
		{
			enemyName.text = enemy.teamName;
			enemyName.ArabicFix();
			enemyFlag.RefreshContent(enemy.bannerBase64, Clan.CalculateLevel(enemy.xp));
			enemyScore.text = enemy.warPoints.ToString();
		}
	}

	/// <summary>
	/// The score texts are required; laurels and gain labels are optional pairs that are skipped
	/// unless both are assigned.
	/// </summary>
	public void RefreshScore(int _myTeamScore, int _enemyScore)
	{
		if (myTeamScore != null && enemyScore != null)
		{
			myTeamScore.text = _myTeamScore.ToString();
			enemyScore.text = _enemyScore.ToString();

			if (myTeamLaurel != null && enemyLaurel != null)
			{
				// Both laurels are hidden first, so a tie such as 10 to 10 shows neither.
				myTeamLaurel.gameObject.SetActive(false);
				enemyLaurel.gameObject.SetActive(false);
				if (_myTeamScore > _enemyScore)
				{
					myTeamLaurel.gameObject.SetActive(true);
				}
				else if (_enemyScore > _myTeamScore)
				{
					enemyLaurel.gameObject.SetActive(true);
				}
			}

			// With gains of 5 and 0, the labels read "+5" and "+0", and only the first is shown.
			// The nested branches reduce to showing each label exactly when its own gain is
			// nonzero.
			var _myTeamPointsAdd = ClanWarsManager.Instance.GetScoresPerSampleTime(true);
			var _enemyTeamPointsAdd = ClanWarsManager.Instance.GetScoresPerSampleTime(false);

			if (myTeamCurrentScoreAdd != null && enemyCurrentScoreAdd != null)
			{
				myTeamCurrentScoreAdd.text = string.Format("+{0}", _myTeamPointsAdd.ToString());
				enemyCurrentScoreAdd.text = string.Format("+{0}", _enemyTeamPointsAdd.ToString());
				if (_myTeamPointsAdd == 0)
				{
					myTeamCurrentScoreAdd.gameObject.SetActive(false);
					if (_enemyTeamPointsAdd == 0)
					{
						enemyCurrentScoreAdd.gameObject.SetActive(false);
					}
					else
					{
						enemyCurrentScoreAdd.gameObject.SetActive(true);
					}
				}
				else
				{
					myTeamCurrentScoreAdd.gameObject.SetActive(true);
					if (_enemyTeamPointsAdd == 0)
					{
						enemyCurrentScoreAdd.gameObject.SetActive(false);
					}
					else
					{
						enemyCurrentScoreAdd.gameObject.SetActive(true);
					}
				}
			}

			// Optional animated counters on the score texts; true refreshes the player's side and
			// false the enemy's.
			var _myTeamDynamicCounter = myTeamScore.GetComponent<ClanWarsDynamicScoreCounter>();
			if (_myTeamDynamicCounter != null)
			{
				_myTeamDynamicCounter.Refresh(true);
			}

			var _enemyTeamDynamicCounter = enemyScore.GetComponent<ClanWarsDynamicScoreCounter>();
			if (_enemyTeamDynamicCounter != null)
			{
				_enemyTeamDynamicCounter.Refresh(false);
			}
		}
	}

	/// <summary>
	/// Preview shows the time until the war starts, InWar the time until it ends, and any other
	/// state blanks both texts. Seconds are cast to int before formatting, so the fraction is
	/// dropped.
	/// </summary>
	void ConfigureTimer()
	{
		if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview)
		{
			if (timeLeft != null)
			{
				timeLeft.text = Task<TaskTypes>.GetFormatedDate((int)ClanWarsManager.Instance.TimePreviewLeftInSeconds());
			}

			if (timeLeftTitle != null)
			{
				timeLeftTitle.text = RebornLocalization.Get(CLAN_WAR_TIME_START_TITLE);
				timeLeftTitle.ArabicFix();
			}
		}
		else if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar)
		{
			if (timeLeft != null)
			{
				timeLeft.text = Task<TaskTypes>.GetFormatedDate((int)ClanWarsManager.Instance.TimeLeftInSeconds());
			}

			if (timeLeftTitle != null)
			{
				timeLeftTitle.text = RebornLocalization.Get(CLAN_WAR_TIME_END_TITLE);
				timeLeftTitle.ArabicFix();
			}
		}
		else
		{
			if (timeLeft != null)
			{
				timeLeft.text = string.Empty;
			}

			if (timeLeftTitle != null)
			{
				timeLeftTitle.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Sets only the title text; the time value itself is written each frame by ConfigureTimer.
	/// </summary>
	void InitializeTime()
	{
		if (timeLeft != null && timeLeftTitle != null)
		{
			if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar)
			{
				timeLeftTitle.text = RebornLocalization.Get(CLAN_WAR_TIME_END_TITLE);
				timeLeftTitle.ArabicFix();
				// When the war has no time left, both timer labels are hidden, and nothing in this
				// class shows them again.
				if ((int)ClanWarsManager.Instance.TimeLeftInSeconds() <= 0)
				{
					timeLeft.gameObject.SetActive(false);
					timeLeftTitle.gameObject.SetActive(false);
				}
			}
			else if (ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview)
			{
				timeLeftTitle.text = RebornLocalization.Get(CLAN_WAR_TIME_START_TITLE);
				timeLeftTitle.ArabicFix();
			}
			else
			{
				RebornLocalization.Get(CLAN_WAR_END);
			}
		}
	}

	/// <summary>
	/// Picks the HUD from the current scene. In any scene other than City or ClanWars, nothing
	/// opens.
	/// </summary>
	public void OpenClanWindow(Clan _clan)
	{
		if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City)
		{
			CityHud.Instance.clanWindow.Open();
			CityHud.Instance.clanWindow.ClanWarsVisitor(_clan);
		}
		else if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.ClanWars)
		{
			ClanWarsHud.Instance.clanWindow.Open();
			ClanWarsHud.Instance.clanWindow.ClanWarsVisitor(_clan);
		}
	}

	#endregion Custom methods

	#region Events

	void GoToClanWindowWithEnemyClan(GameObject _source)
	{
		// The flag decides whether the enemy comes from the live war or from the stored previous
		// war data.
		if (isPreviousWar == false)
		{
			GoToClanWindowWithEnemyClanInWar();
		}
		else
		{
			GoToClanWindowWithEnemyClanInLastWarResult();
		}
	}

	void GoToClanWindowWithEnemyClanInWar()
	{
		// On success only the first returned clan is opened; a failed lookup does nothing.
		GFFOnlineManager.Instance.FindClanById(ClanWarsManager.Instance.EnemyTeam.teamId, (clans, succes) =>
		{
			if (succes == true)
			{
				OpenClanWindow(clans[0]);
			}
		});
	}

	void GoToClanWindowWithEnemyClanInLastWarResult()
	{
		if (Clan.HasClan == false)
		{
			return;
		}

		string _tergetId = string.Empty;
		// Uses the same side matching as InitializePastWarScore: the target is whichever side does
		// not carry the player's team id.
		if (GameFSM.gameData.previousClanWarsData.GetTeamData(true).teamId == Clan.Current.teamId)
		{
			_tergetId = GameFSM.gameData.previousClanWarsData.GetTeamData(false).teamId;
		}
		else
		{
			_tergetId = GameFSM.gameData.previousClanWarsData.GetTeamData(true).teamId;
		}

		GFFOnlineManager.Instance.FindClanById(_tergetId, (clans, succes) =>
		{
			if (succes == true)
			{
				OpenClanWindow(clans[0]);
			}
		});
	}

	void GoToClanWindowWithMyClan(GameObject _source)
	{
		if (Clan.HasClan == false)
		{
			return;
		}

                // The player's own clan is opened directly from Clan.Current, with no server
                // lookup.
                OpenClanWindow(Clan.Current);
        }

        #endregion Events
}
