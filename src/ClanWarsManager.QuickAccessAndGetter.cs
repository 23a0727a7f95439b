/*
 * Drives the start and the finish of a clan war against the online service. Starting sets
 * isStartingAClanWars, enters Searching and runs a coroutine that polls a flag until matchmaking
 * replies, then builds one arena config per graph capture point and sets up the match, fetching
 * details on success. Finishing runs only from InWar, CalculateWarResults or when forced: it
 * fetches match history and, if the first entry's start date matches the stored war, copies its
 * results into previousClanWarsData, replaces clanWarsData with a fresh object and saves. The
 * starting and finishing flags make overlapping calls return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ClanWarsManager
{
	/// <summary>
	/// Starting a Clan Wars means the user want to start a clan wars and the server had to search another clan to start one
	/// </summary>
	public void TryToStartClanWars(Action<bool, bool> _clanWarsStarted = null)
	{
		// A call while a start is running is dropped and its callback is not invoked.
		if (IsStartingAClanWars())
			return;
		#region EventTrigger
		EventTracker.Instance.ClanWarActivated();
		#endregion

		// Set before the coroutine starts, so a second call in the same frame returns early.
		isStartingAClanWars = true;
		ChangeClanWarsState(ClanWarState.Searching);
		StartCoroutine(TryToStartClanWarsCoroutine(_clanWarsStarted));
	}

	private IEnumerator TryToStartClanWarsCoroutine(Action<bool, bool> _clanWarsStarted = null)
	{
		if (Clan.HasClan)
		{
			string clanId = Clan.Current.teamId;
			ClanTier clanTier = GetCurrentClanTier();
			Log("Star Clan Wars {0} ClanTier: {1} Default DeadZone: {2} Default Score Clamp: {3}", clanId, clanTier, defaultDeadZone, defaultScoreClamp);

			bool findClandWarsRequestEnded = false;
			bool clanWarsFound = false;
			bool findClanWarsSucceded = false;
			bool isAClanWarStarted = false;

			// Debug builds or an enabled developer menu use the development power delta.
			bool useDevelopmentDelta = Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled;
			int its_clanMatchmakingMaxPowerDelta = useDevelopmentDelta ? matchmakingMaxPowerDeltaDevelopment : matchmakingMaxPowerDelta;
			GFFOnlineManager.Instance.ClanWarsFindAMatch(
				clanId,
				its_clanMatchmakingMaxPowerDelta,
				(_clanWarsFound, _succeded, _errorByClanWarStarted) => 
				{
					Log("ClanWarsFindAMatch: Succeded: {0} Clan Wars Found: {1}", _succeded, _clanWarsFound);
					findClandWarsRequestEnded = true;
					clanWarsFound = _clanWarsFound;
					findClanWarsSucceded = _succeded;
					isAClanWarStarted = _errorByClanWarStarted;
				});
			
			// No timeout here: the loop ends only after the service callback sets the flag.
			while (!findClandWarsRequestEnded)
			{
				yield return null;
			}

			if (findClanWarsSucceded)
			{
				if (clanWarsFound)
				{
					// The callback gets (setup result, true); the second argument is true on every
					// path where matchmaking succeeded.
					bool setupClanWarsFinished = false;
					SetupClanWars((success) => {
						setupClanWarsFinished = true;
						if (_clanWarsStarted != null)
						{
							_clanWarsStarted.Invoke(success, true);
						}
					});
					
					while (!setupClanWarsFinished)
					{
						yield return null;
					}
				}
				else
				{
					// Matchmaking succeeded but found no opponent: reports (false, true) and the
					// state stays Searching.
					if (_clanWarsStarted != null)
					{
						_clanWarsStarted.Invoke(false, true);
					}
				}
			}
			else
			{
				// Cleared before the callback runs, so a callback calling TryToStartClanWars is
				// not rejected.
				isStartingAClanWars = false;
				if (isAClanWarStarted)
				{
					// The service reported a war already running, so its details are fetched
					// instead of returning to None.
					GetClanWarsDetails();
				}
				else
				{
					ChangeClanWarsState(ClanWarState.None);
				}

				if (_clanWarsStarted != null)
				{
					_clanWarsStarted.Invoke(false, isAClanWarStarted);
				}
			}
		}
		else
		{
			if (_clanWarsStarted != null)
			{
				// No clan reports (false, false).
				_clanWarsStarted.Invoke (false, false);
			}
			yield break;
		}
		
		isStartingAClanWars = false;
	}

	private void SetupClanWars(Action<bool> _clanWarsStarted = null)
	{
		if (Clan.HasClan)
		{
			string clanId = Clan.Current.teamId;
			ClanTier clanTier = GetCurrentClanTier();
			Log("Setup the Clan Wars because the matchmaking succeded");

			List<ClanWarArenaConfig> clanWarArenaConfigures = new List<ClanWarArenaConfig>();
			ClanWarsGraph graph = SearchGraph("DEFAULT_GRAPH");
			for (int i = 0; i < graph.CapturePointsCount(); i++)
			{
				ClanWarsCapturePoint cp1 = graph.GetCapturePoint(i);
				// Each config pairs a point with its mirror: side 1 values come from cp1, side 2
				// from the mirror, both at the current tier; e.g. point 0 mirrored to 5 takes
				// clamp1 from 0 and clamp2 from 5.
				ClanWarsCapturePoint cp2 = graph.GetCapturePoint(cp1.GetMirroredGraphIndex());
				ClanWarArenaConfig clanWarArenaConfig = new ClanWarArenaConfig(i);
				clanWarArenaConfig.clamp1 = cp1.GetScoreClamp(clanTier);
				clanWarArenaConfig.clamp2 = cp2.GetScoreClamp(clanTier);
				clanWarArenaConfig.deadZone1 = cp1.GetDeadZone(clanTier);
				clanWarArenaConfig.deadZone2 = cp2.GetDeadZone(clanTier);
				clanWarArenaConfig.multiplier1 = cp1.GetScoreMultiplier();
				clanWarArenaConfig.multiplier2 = cp2.GetScoreMultiplier();
				clanWarArenaConfig.fame1 = cp1.clanFameReward;
				clanWarArenaConfig.fame2 = cp2.clanFameReward;
				Log("New capture point {0}: {1}", i, clanWarArenaConfig);
				clanWarArenaConfigures.Add(clanWarArenaConfig);
			}
			int clanWarsCompatVersion = GameFSM.Instance.clanWarsCompatVersion;
			GFFOnlineManager.Instance.ClanWarsSetupMatch(clanId, clanWarsCompatVersion, (int)clanTier, 
			                                             defaultDeadZone, defaultScoreClamp, 
			                                             clanWarArenaConfigures , (_succes) => {
				Log("ClanWarsSetupMatch Success: {0}", _succes);
				if (_succes)
				{
					// Fetching details moves the state on to InPreview or InWar.
					GetClanWarsDetails();
				}
				if (_clanWarsStarted != null)
				{
					_clanWarsStarted(_succes);
				}
			});
		}
		else
		{
			if (_clanWarsStarted != null)
			{
				_clanWarsStarted(false);
			}
		}
	}

	/// <summary>
	/// Builds the same per-point configs as SetupClanWars for a given tier and sends them under an
	/// id made from the tier ordinal plus one (ordinal 0 gives TEST_TEMPLATE_1) instead of a clan
	/// id, ignoring the response.
	/// </summary>
	public void GenerateTemplate(ClanTier clanTier)
	{
		int i = (int)clanTier;
		string newTemplateId = string.Format("TEST_TEMPLATE_{0}", i + 1);
		int clanWarsCompatVersion = GameFSM.Instance.clanWarsCompatVersion;
		ClanWarsGraph graph = SearchGraph("DEFAULT_GRAPH");
		List<ClanWarArenaConfig> clanWarArenaConfigures = new List<ClanWarArenaConfig>();
		for (int j = 0; j < graph.CapturePointsCount(); j++)
		{
			ClanWarsCapturePoint cp1 = graph.GetCapturePoint(j);
			ClanWarsCapturePoint cp2 = graph.GetCapturePoint(cp1.GetMirroredGraphIndex());
			ClanWarArenaConfig clanWarArenaConfig = new ClanWarArenaConfig(j);
			clanWarArenaConfig.clamp1 = cp1.GetScoreClamp(clanTier);
			clanWarArenaConfig.clamp2 = cp2.GetScoreClamp(clanTier);
			clanWarArenaConfig.deadZone1 = cp1.GetDeadZone(clanTier);
			clanWarArenaConfig.deadZone2 = cp2.GetDeadZone(clanTier);
			clanWarArenaConfig.multiplier1 = cp1.GetScoreMultiplier();
			clanWarArenaConfig.multiplier2 = cp2.GetScoreMultiplier();
			clanWarArenaConfig.fame1 = cp1.clanFameReward;
			clanWarArenaConfig.fame2 = cp2.clanFameReward;
			clanWarArenaConfigures.Add(clanWarArenaConfig);
		}
		GFFOnlineManager.Instance.ClanWarsSetupMatch(newTemplateId, clanWarsCompatVersion, i, defaultDeadZone, defaultScoreClamp, clanWarArenaConfigures, (success) =>
		                                             {
		});
	}

	private void TryToFinishClanWar(bool _forceFinish, Action _finishClanWarsCallback)
	{
		// A finish already in progress makes the callback run at once instead of waiting for it.
		if (IsFinishingAClanWars())
		{
			if (_finishClanWarsCallback != null)
			{
				_finishClanWarsCallback();
			}
			return;
		}

		Log("TryToFinishClanWar ClanWarState: {0} ForceFinish: {1}", ClanWarState, _forceFinish);
		if (ClanWarState == ClanWarState.InWar || ClanWarState == ClanWarState.CalculateWarResults || _forceFinish)
		{
			isFinishingClanWars = true;
			// The coroutine clears isFinishingClanWars when it ends.
			StartCoroutine(GetFinishedClanWarsHistory(_forceFinish, () => {
				if (_finishClanWarsCallback != null)
				{
					_finishClanWarsCallback();
				}
			}));
		}
		else if (_finishClanWarsCallback != null)
		{
			_finishClanWarsCallback();
		}
	}

	private IEnumerator GetFinishedClanWarsHistory(bool _forceFinish, System.Action _finishClanWarsCallback)
	{
		if (Clan.HasClan)
		{
			bool clanWarHistoryRequestEnd = false;
			// Only the first history entry is used; a failed or empty reply skips FinishClanWars.
			GFFOnlineManager.Instance.ClanWarsGetMatchHistory(Clan.Current.teamId, 1, 0, (result, success) => {
				clanWarHistoryRequestEnd = true;
				if (success && result != null && result.Count > 0)
				{
					FinishClanWars(result[0], _forceFinish);
				}
			});
			
			while (!clanWarHistoryRequestEnd)
			{
				yield return null;
			}
		}

		// Reached with or without a clan, so the flag is always released and the callback always
		// runs.
		isFinishingClanWars = false;
		Log("[ClanWarManager] Clan war finished");
		if (_finishClanWarsCallback != null)
		{
			_finishClanWarsCallback();
		}
	}

	private void FinishClanWars(ClanWarHistory _history, bool _forceFinish)
	{
		// Cleared so the next war looks the graph up and configures it again.
		ClanWarGraph = null;
		clanWarGraphConfigured = false;

		// Only history whose start date equals the stored war's start counts as this war's result;
		// otherwise the stored data is just replaced.
		if (_history.startDate == clanWarsData.serverDetails.extraData.warStartedAt)
		{
			// FillClanWarDataWithHistory modifies and returns the same object, so
			// previousClanWarsData keeps the old data object while CreateNewClanWarsData gives
			// clanWarsData a new one.
			GameFSM.gameData.previousClanWarsData = FillClanWarDataWithHistory (_history, clanWarsData);
			GameFSM.gameData.previousClanWarsData.clanWarState = ClanWarState.Ended;

			#region EventTrigger
			if(GameFSM.gameData.previousClanWarsData != null && GameFSM.gameData.previousClanWarsData.serverDetails != null)
			{
				// Won only on a strictly higher score; a tie counts as not won.
				bool wonTheMatch = GameFSM.gameData.previousClanWarsData.serverDetails.yourScore > GameFSM.gameData.previousClanWarsData.serverDetails.enemyScore;
				EventTracker.Instance.ClanWarEnded(wonTheMatch);
			}
			#endregion

			CreateNewClanWarsData();
			ChangeClanWarsState(ClanWarState.Ended);
			// Clears endClanWarNotificated, so CheckIfEndWarIsNotificated returns false until
			// DisableEndWarNotification is called.
			EnableEndWarNotification();
		}
		else
		{
			CreateNewClanWarsData();
		}

		SaveGameManager.Instance.SaveGame();
	}

	private ClanWarsData FillClanWarDataWithHistory(ClanWarHistory _history, ClanWarsData _clanWarsData)
	{
		// No copy is made: the argument itself is changed and returned.
		ClanWarsData result = _clanWarsData;

		if (Clan.HasClan)
		{
			result.serverDetails.xp = _history.xp;
			result.serverDetails.extraData.teams = _history.teams;
			result.serverDetails.extraData.arenas = null; // We don't need this despite it comes with a clan wars Ended.
			result.serverDetails.fame = _history.fame;

			int myTeamIndex = 0;
			int enemyTeamIndex = 1;
			
			// Our team is index 1 only when the second history team has our clan id; otherwise
			// index 0, with the other index as the enemy.
			if (_history.teams[1].teamId == Clan.Current.teamId)
			{
				myTeamIndex = 1;
				enemyTeamIndex = 0;
			}

			result.serverDetails.yourScore = _history.teams[myTeamIndex].warPoints;
			result.serverDetails.enemyScore = _history.teams[enemyTeamIndex].warPoints;
			result.serverDetails.extraData.maxFame = _history.maxFame;
			result.serverDetails.extraData.maxXP = _history.maxXP;
		}

		return result;
	}

	public bool CheckIfEndWarIsNotificated()
	{
		return endClanWarNotificated;
	}

	public void DisableEndWarNotification()
	{
		endClanWarNotificated = true;
	}

	public void EnableEndWarNotification()
	{
		endClanWarNotificated = false;
	}

	private void CreateLastClanWarsDataForNonActiveWar(Action<bool> _callback)
	{
		// Stores the first history entry as the previous war, then CancelClanWars replaces the
		// current data; the callback always gets true, even when the request failed.
		GFFOnlineManager.Instance.ClanWarsGetMatchHistory(Clan.Current.teamId, 1, 0, (result, success) => {
			if (success && result != null && result.Count > 0)
			{
				GameFSM.gameData.previousClanWarsData = FillClanWarDataWithHistory(result[0], clanWarsData);
				GameFSM.gameData.previousClanWarsData.clanWarState = ClanWarState.Ended;
			}
			CancelClanWars();
			_callback(true);
		});
	}
}
