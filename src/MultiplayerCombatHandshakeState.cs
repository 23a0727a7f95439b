using System;
using System.Collections;
using System.Collections.Generic;
using static FSM;
using UnityEngine;

public partial class GameFSM : MonoBehaviour
{
	[System.Serializable]
	public partial class MultiplayerCombatHandshakeState : GameState
	{
		static MultiplayerCombatHandshakeState()
		{
			MAX_RETIRES = 3;
			MATCHAMKING_NUM_RESULTS = 18;
		}

		public override void Enter(Hashtable _parameters)
		{	
			base.Enter(_parameters);

			// An interrupted handshake starts no search, returns to the city and clears the flag
			// so the next entry searches normally.
			if (interrupted)
			{
				myOwner.GoToCityScene();
				interrupted = false;
				return;
			}
			interrupted = false;

			// Search an enemy process.
			if(nextCandidate != null)
				nextCandidate = null;
			if(downloadCoroutine != null)
				downloadCoroutine = null;
			idOfMatchResultSummaryIfRevenge = null;

			// When the key is absent, firstCandidate keeps its value from the previous entry, and
			// the counter is reset or advanced on that basis.
			if(_parameters.ContainsKey("firstCandidate"))
				firstCandidate = (bool)_parameters["firstCandidate"];

			if(firstCandidate)
				newOpponentRequestCounter = 0;
			else
				newOpponentRequestCounter++;

			// Get Event from parameters
			if(_parameters.ContainsKey("MultiplayerEvent"))
			{
				var currentMultiplayerEvent = multiplayerEvent;
				multiplayerEvent = (MultiplayerEvent)_parameters["MultiplayerEvent"];

				// Switching events drops both pending and discarded candidates, because they were
				// filtered against the old event's rules.
				if(currentMultiplayerEvent != multiplayerEvent)
				{
					ResetCandidates(true);
				}
			}
			else
			{
				multiplayerEvent = null;
			}

			if(multiplayerEvent == null)
				return;

			string eventId = multiplayerEvent.GetName();
			// Expire old entries first so the later CheckLastFight filter only blocks players
			// fought within secondsToAttackSamePlayer.
			gameData.ClearLastFights(eventId, multiplayerEvent.secondsToAttackSamePlayer, TimeManager.Instance.GetServerTime());

			// Get Difficulty from parameters
			if(_parameters.Contains("matchDifficulty"))
			{
				matchDifficulty = (MatchDifficulties)_parameters["matchDifficulty"];
			}

			// If handshake call is not caused by recent fight, we reset the rest of pending candidates and add the new one.
			if(_parameters.ContainsKey("enemyUserId"))
			{
				string _userId = (string)_parameters["enemyUserId"];

				if(string.IsNullOrEmpty(_userId) == false)
				{
					var enemyCandidate = new EnemyCandidate(_userId);

					idOfMatchResultSummaryIfRevenge = (string)_parameters["idOfMatchResultSummaryIfRevenge"];

					// A revenge request always restarts the list with just that player, even if
					// they are already queued.
					if(enemiesCandidates.Exists(x => x.UserId == enemyCandidate.UserId) == false || idOfMatchResultSummaryIfRevenge != null)
					{
						ResetCandidates(true);
						enemiesCandidates.Add(enemyCandidate);
						totalCandidatesNumber = enemiesCandidates.Count;
					}
				}
			}

			//Continue search.
			if(enemiesCandidates.Count > 0 && HasNextCandidate())
			{
				nextCandidate = GetNextCandidate();
				downloadCoroutine = myOwner.StartCoroutine(DownloadEnemyInfo(nextCandidate, multiplayerEvent.GetName(), 0, idOfMatchResultSummaryIfRevenge));
			}
			else
			{
				// Find new Enemies.
				int powerMatchmakingValue = multiplayerEvent.GetTotalPower(matchDifficulty);
				int playerFame = userSaveGame.GetUserInfo().GetFame(false);

				// The list is exhausted or the search limit is hit, so the current batch is
				// remembered as discarded and the next leaderboard query skips it.
				if(enemiesCandidates.Count > 0 && HasNextCandidate() == false)
				{
					alreadyDiscartedCandidates.AddRange(enemiesCandidates);
					ResetCandidates(false);
				}

				GFFOnlineManager.Instance.MatchmakingRetrievePlayerByDifficulty(multiplayerEvent.matchmakingLeaderboard.leaderboardName, powerMatchmakingValue, playerFame, MATCHAMKING_NUM_RESULTS, multiplayerEvent.ignoreOnlinePlayersForMatchmaking, multiplayerEvent.useShield, enemiesFromLeaderboard =>
					{
						if(enemiesFromLeaderboard != null && enemiesFromLeaderboard.Count > 0)
						{
							System.DateTime serverTime = TimeManager.Instance.GetServerTime();

							// Remove candidates with the same userid or the last fought/revenged.
							enemiesFromLeaderboard.RemoveAll(x => 
								{
									// Removing discarted candidates from previous handsahkes.
									if(alreadyDiscartedCandidates.Exists(y => y.UserId == x.userId))
										return true;
								
									// Removing candidate depending on power.
									if(multiplayerEvent.score1.isPower && !multiplayerEvent.score1.PlayerHasValidScore(powerMatchmakingValue, x.score1))
										return true;
									if(multiplayerEvent.score2.isPower && !multiplayerEvent.score2.PlayerHasValidScore(powerMatchmakingValue, x.score2))
										return true;

									// Removing last attacked player.
									if(gameData.CheckLastFight(eventId, x.userId, serverTime).TotalSeconds < multiplayerEvent.secondsToAttackSamePlayer)
										return true;

									return false;
							});

							// Every result was filtered out, so this falls back the same way as an
							// empty leaderboard reply.
							if(enemiesFromLeaderboard.Count == 0)
							{	// No viable enemies, so find dummy one.
								ActionsWhenNoCandidates(idOfMatchResultSummaryIfRevenge != null);
							}
							else
							{
								// Shuffled so repeated handshakes don't always try the same
								// leaderboard order first.
								Shuffle(enemiesFromLeaderboard);

								
								for (int i = 0; i < enemiesFromLeaderboard.Count; i++) 
								{
									enemiesCandidates.Add(new EnemyCandidate(enemiesFromLeaderboard[i]));
								}

								totalCandidatesNumber = enemiesCandidates.Count;

								// Start searching players.
								nextCandidate = GetNextCandidate();
								downloadCoroutine = myOwner.StartCoroutine(DownloadEnemyInfo(nextCandidate, multiplayerEvent.GetName(), 0, null));
							}
						}
						else
						{	// No online enemies, so find dummy one.
							ActionsWhenNoCandidates(idOfMatchResultSummaryIfRevenge != null);
						}
					});
			}
		}

		public override void Exit(FSMState _nextState)
		{
			base.Exit(_nextState);

			// Stops a download still running so it cannot start a combat after this state has been
			// left.
			if(downloadCoroutine != null)
				myOwner.StopCoroutine(downloadCoroutine);
		}

		/// <summary>
		/// Reset candidates.
		/// </summary>
		public void ResetCandidates(bool _resetAll)
		{
			enemiesCandidates.Clear();
			enemiesCandidatesIndex = -1;

			if(_resetAll)
				alreadyDiscartedCandidates.Clear();
		}

		private partial class EnemyCandidate
		{
			public string UserId { get; private set; }
			
			public override string ToString()
			{
				return string.Format("[EnemyCandidate: UserId={0}]", UserId );
			}
		}

		/// <summary>
		/// With _forceFinish true, remaining candidates are skipped and it goes straight to the
		/// fallback.
		/// </summary>
		private void TryWithNextCandidate(bool _forceFinish)
		{
			if(downloadCoroutine != null)
				 myOwner.StopCoroutine(downloadCoroutine);

			if(_forceFinish)
				nextCandidate = null;
			else
				nextCandidate = GetNextCandidate();

			if(nextCandidate == null)
			{
				ActionsWhenNoCandidates(_forceFinish);
			}
			else
			{
				downloadCoroutine = myOwner.StartCoroutine(DownloadEnemyInfo(nextCandidate, multiplayerEvent.GetName()));
			}
		}

		private void ActionsWhenNoCandidates(bool _forceFinish)
		{			
			ResetCandidates(true);

			// A generated opponent is used only while the search limit isn't reached and the
			// forced finish flag is off; otherwise this returns to the city.
			if (generateDummyMatchIfNoEnemies)
			{
				// Check if there is an opponent search limit
				if(multiplayerEvent.HasOpponentSearchLimit( matchDifficulty))
				{
					int opponentSearchLimit = multiplayerEvent.GetOpponentSearchLimit( matchDifficulty);
					if (newOpponentRequestCounter >= opponentSearchLimit)
					{
						_forceFinish = true;
					}
				}

				if (!_forceFinish)
				{
					// Server time is needed to build the generated match; if it cannot be
					// obtained, this returns to the city instead.
					GFFOnlineManager.Instance.GetServerTime(delegate(System.DateTime? _serverDateTime) {
						if (_serverDateTime.HasValue)
						{
							MatchSnapshot _matchSnapshot = MatchsFactory.Instance.GenerateOnlineMatchWithDummyEnemy(multiplayerEvent, _serverDateTime.Value, matchDifficulty);
							StartCombat(_matchSnapshot);
						}
						else
						{
							SceneLoader.ForceCanLoad();
							myOwner.GoToCityScene();
						}
					});

					return;
				}
			}

			SceneLoader.ForceCanLoad();
			// Otherwise go to City.
			myOwner.GoToCityScene();
		}

		private EnemyCandidate GetNextCandidate()
		{
			// The index starts at -1 after a reset, so the first call returns element 0; past the
			// end it keeps growing and returns null.
			enemiesCandidatesIndex++;
			if(enemiesCandidatesIndex >= totalCandidatesNumber) return null;
			return enemiesCandidates[enemiesCandidatesIndex];
		}

		// A second DownloadEnemyInfo (rival's team through a backend retriever of another kind) stands
		// beside the one in GameFSM.RivalDownloadAndSocialData.cs, which reads the rival from GFFOnlineManager; that one is built.
#if HANDSHAKE_TEAM_RETRIEVER
		private IEnumerator DownloadEnemyInfo(EnemyCandidate _enemyCandidate, string _eventId, int _retries = 0, string _idOfMatchResultSummaryIfRevenge = null)
		{	
			yield return enemiesTeamBackendRetriever.RetrieveEncryptedTeam(_enemyCandidate.UserId);

			// Only the latest candidate may continue; a stale coroutine whose candidate was
			// replaced stops here.
			if(_enemyCandidate != nextCandidate) yield break;

			bool retrieved = (enemiesTeamBackendRetriever.HasError == false);

			GameSparksManager.ProfileData _profileData = null;
			if(enemiesTeamBackendRetriever.EncryptedTeam != null)
				_profileData = gameDataContainer.GetProfileDataFromTeam(enemiesTeamBackendRetriever.EncryptedTeam, retrieved, true, true);

			if (_profileData == null)
			{
				// Up to MAX_RETIRES retries one second apart, so with 3 that is four attempts in
				// all before moving to the next candidate.
				if (_retries < MAX_RETIRES)
				{
					if(_enemyCandidate != nextCandidate) yield break;

					yield return new WaitForSeconds(1);

					// Each retry runs as a new coroutine stored in downloadCoroutine, so Exit and
					// TryWithNextCandidate stop the current attempt.
					downloadCoroutine = myOwner.StartCoroutine(DownloadEnemyInfo(_enemyCandidate, multiplayerEvent.GetName(), _retries + 1, _idOfMatchResultSummaryIfRevenge));
				}
				else
				{
					TryWithNextCandidate(false);
				}
			}
			else
			{
				EncryptedDataContainer _encryptedTeam = enemiesTeamBackendRetriever.giveMeMyEncryptedData;
				var _match = MatchsFactory.Instance.GenerateOnlineMatch(_profileData, _encryptedTeam, multiplayerEvent);
				_match.idOfMatchResultSummaryIfRevenge = _idOfMatchResultSummaryIfRevenge;
				StartCombat(_match);
			}
		}
#endif

		private void StartCombat(MatchSnapshot _matchSnapshot)
		{
			// Consume resources
			if(firstCandidate == false)
			{
				var resourcesCosts = multiplayerEvent.GetCosts(matchDifficulty);
				GFFResourcesManager.Instance.TrySubstract(resourcesCosts);
				EventTracker.Instance.RemoveResources(resourcesCosts, EventTracker.ResourcesEventsTypes.OnlineCombat, "OnlineCombat");
			}

			// Launch the fight.
			SceneLoader.ForceCanLoad();
			myOwner.GoToCombatScene(_matchSnapshot);
		}

		public bool HasNextCandidate()
		{
			bool shouldEnd = false;
			if (multiplayerEvent.HasOpponentSearchLimit( matchDifficulty))
			{
				int opponentSearchLimit = multiplayerEvent.GetOpponentSearchLimit( matchDifficulty);
				if (newOpponentRequestCounter >= opponentSearchLimit)
				{
					shouldEnd = true;
				}
			}

			// With 5 candidates and index 4, 4+1 >= 5 means none remain; reaching the search limit
			// also ends the search.
			bool endByNoMoreCandidatesLeft = (enemiesCandidatesIndex + 1 >= totalCandidatesNumber);
			if(shouldEnd)
			{
				endByNoMoreCandidatesLeft = true;
			}
			return !endByNoMoreCandidatesLeft;
		}

		public int GetNewOpponentCounter()
		{
			return newOpponentRequestCounter;
		}

		/// <summary>
		/// Fisher–Yates shuffle that works in place.
		/// </summary>
		private void Shuffle<T>(IList<T> list)
		{
			System.Random rng = new System.Random();
			int n = list.Count;
			while (n > 1) {
				n--;
				int k = rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}

		public void Interrupt()
		{
			interrupted = true;
		}
	}
}
