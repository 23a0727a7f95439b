/*
 * Finds and checks a multiplayer rival, and at startup or login decides whether online save data
 * should replace the local save. DownloadEnemyInfo is a coroutine: it starts asynchronous requests
 * and waits on flags that their callbacks set. It then either builds a match and calls
 * StartCombat, restarts itself through myOwner and downloadCoroutine, or hands off to
 * TryWithNextCandidate. The social-data methods wrap DownloadUserInfo and report through a
 * callback or through DoLocalSocialFinalWork. CheckLogInFB runs the Facebook login and then
 * re-runs part of the bootstrap.
 */
using Facebook.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameFSM : MonoBehaviour
{
	public partial class MultiplayerCombatHandshakeState : GameFSM.GameState
	{
		/// <summary>
		/// _retries counts how many times this coroutine has restarted itself. A non-null
		/// _idOfMatchResultSummaryIfRevenge is passed along to the match factory. Most rejections
		/// turn it into the boolean given to TryWithNextCandidate.
		/// </summary>
		private IEnumerator DownloadEnemyInfo(EnemyCandidate _enemyCandidate, string _eventId, int _retries = 0, string _idOfMatchResultSummaryIfRevenge = null)
		{
			// Each flag is set only inside a callback, and the WaitWhile calls below check them
			// every frame until they are true.
			bool enemyGameDataEnd = false, serverTimeEnd = false, multiplayerEventServerDataEnd = false;
			UserInfo enemyUserInfo = null;
			bool        enemyUserInfoEnd = false;
			// If the download fails, enemyUserInfo stays null, and the outer else at the end moves
			// on to the next candidate.
			GFFOnlineManager.Instance.DownloadUserInfo((_enemyInfoFromOnline, _succeded) =>
			{
				if (_succeded)
				{
					enemyUserInfo = _enemyInfoFromOnline;
				}

				enemyUserInfoEnd = true;
			}, _enemyCandidate.UserId);

			yield return new WaitWhile(() => !enemyUserInfoEnd);
			// The rival must take part in this event and have the same compatibilityVersion as the
			// local user. Otherwise it is skipped.
			if ((enemyUserInfo != null && enemyUserInfo.IsTakingPartInEvent(multiplayerEvent.name)))
			{
				if ((enemyUserInfo != null && enemyUserInfo.compatibilityVersion == GameFSM.userSaveGame.user.compatibilityVersion))
				{
					if ((enemyUserInfo.gameDataUploadId != null))
					{
						GameData enemyGameData = null;
						// The save download and the server-time request run at the same time and
						// are both awaited at the next yield. A response with errors or no bytes
						// leaves enemyGameData null.
						GFFOnlineManager.Instance.DownloadSaveGameByUploadId(enemyUserInfo.gameDataUploadId, (uploadedResponse, gameDataBytes) =>
						{
							if (!uploadedResponse.HasErrors && gameDataBytes != null)
							{
								bool succes = false;
								enemyGameData = GFFSerializator<GameData>.TryToDeserialize(gameDataBytes, out succes);
							}
							enemyGameDataEnd = true;
						});
						DateTime? serverDateTime = null;
						GFFOnlineManager.Instance.GetServerTime((_serverDateTime) =>
						{
							if (_serverDateTime.HasValue)
							{
								serverDateTime = _serverDateTime;
							}
							serverTimeEnd = true;
						});

						yield return new WaitWhile(() => !enemyGameDataEnd || !serverTimeEnd);

						bool successUpdatingMultiplayerEvent = false;
						// The event is refreshed from the server only after the rival data and the
						// server time have arrived.
						MultiplayerEventsController.Instance.RetrieveAndUpdateMultiplayerEvent(multiplayerEvent, (_success) =>
						{
							successUpdatingMultiplayerEvent = _success;
							multiplayerEventServerDataEnd = true;
						});

						yield return new WaitWhile(() => !multiplayerEventServerDataEnd);

						// For events created with online data, a failed refresh or a non-empty
						// block code from CanBePlayed rejects the candidate with true. In that
						// case the revenge id is not considered. serverDateTime can still be null
						// when CanBePlayed is called.
						if (multiplayerEvent.IsCreatedWithOnlineData() && !successUpdatingMultiplayerEvent)
						{
							TryWithNextCandidate(true);
							yield break;
						}else if (multiplayerEvent.IsCreatedWithOnlineData() && successUpdatingMultiplayerEvent)
						{
							string eventBlockCode = multiplayerEvent.CanBePlayed(serverDateTime);
							if (!String.IsNullOrEmpty(eventBlockCode))
							{
								TryWithNextCandidate(true);
								yield break;
							}
						}

						// If the save data or the server time is missing, the code goes to the
						// retry branch below instead of rejecting the candidate.
						if (enemyGameData != null && serverDateTime.HasValue && enemyUserInfo != null)
						{
							// If interrupted is set, no combat starts and no further candidate is
							// tried from here.
							if (!interrupted)
							{
								bool everythingInOrder = false;

								MultiplayerEventData enemyMultiplayerEvent = enemyGameData.SearchMultiplayerEvent(multiplayerEvent.GetName());

								if (enemyMultiplayerEvent != null)
								{
									//verificamos que los fighters estan preparados
									everythingInOrder = true;
									if (enemyMultiplayerEvent != null)
									{
										// Every non-null fighter config in the rival's event must
										// name a fighter that exists in the rival's save. The
										// first missing fighter rejects the rival and stops the
										// loop.
										for (int i = 0; i < enemyMultiplayerEvent.fightersConfig.Count; i++)
										{
											var fighterEventConfig = enemyMultiplayerEvent.fightersConfig[i];
											if (fighterEventConfig != null &&
												enemyGameData.GetFighter(fighterEventConfig.fighterId) == null)
											{
												everythingInOrder = false;
												TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
												break;
											}
										}
									}

									// When the event forbids pairing players of the same clan, a
									// rival whose clan name and banner both match the local player
									// is rejected. A local player with no clan name skips this
									// check.
									if (everythingInOrder && !multiplayerEvent.pairUsersOfSameClan)
									{
										if (!String.IsNullOrEmpty(gameData.clanName))
										{
											if (gameData.clanName == enemyGameData.clanName &&
												gameData.bannerBase64 == enemyGameData.bannerBase64)
											{
												everythingInOrder = false;
												TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
											}
										}
									}
								}
								else
								{
									TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
								}

								if (everythingInOrder)
								{
									MatchSnapshot match = MatchsFactory.Instance.GenerateOnlineMatch(multiplayerEvent, enemyUserInfo, enemyMultiplayerEvent, enemyGameData, matchDifficulty, serverDateTime.Value, _idOfMatchResultSummaryIfRevenge);

									StartCombat(match);
								}
							}
						}
						else
						{
							// The retry starts a fresh copy of the coroutine with _retries plus
							// one. With _retries starting at 0, there are up to MAX_RETIRES + 1
							// attempts before the next candidate is tried.
							myOwner.StopCoroutine(downloadCoroutine);

							if (_retries < MAX_RETIRES)
							{
								downloadCoroutine = myOwner.StartCoroutine(this.DownloadEnemyInfo(_enemyCandidate, _eventId, _retries + 1, _idOfMatchResultSummaryIfRevenge));
							}
							else
							{
								TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
							}
						}
					}
					else
					{
						TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
					}

				}
				else
				{
					TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
				}
			}
			else
			{
				TryWithNextCandidate(_idOfMatchResultSummaryIfRevenge != null);
			}
		}
	}

	/// <summary>
	/// Reports SocialDataSelected with the online user info and save, LocalDataSelected when the
	/// player declines, or LoadNotSucceeded when either download fails. The last argument is null
	/// in every case.
	/// </summary>
	private void CheckOnlineSocialDataWtCallback(Action<SocialDataLoadResult, UserInfo, GameData, OnlineTaskManagerData> _checkCompleted)
	{
		GFFOnlineManager.Instance.DownloadUserInfo(delegate(UserInfo onlineUserInfo, bool userInfoSuceed)
		{
			if (userInfoSuceed)
			{
				// The player's choice in this window decides whether the online save is downloaded
				// at all.
				GFFOnlineManager.Instance.OpenSocialDataCheckWindow(onlineUserInfo, delegate(bool _yes)
				{
					if (_yes)
					{
						LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
						{
							if (dataSucceed)
							{
								_checkCompleted(SocialDataLoadResult.SocialDataSelected, onlineUserInfo, onlineGameData, null);
							}
							else
							{
								_checkCompleted(SocialDataLoadResult.LoadNotSucceeded, null, null, null);
							}
						});
					}
					else
					{
						_checkCompleted(SocialDataLoadResult.LocalDataSelected, null, null, null);
					}
				});
			}
			else
			{
				_checkCompleted(SocialDataLoadResult.LoadNotSucceeded, null, null, null);
			}
		});
	}
	/// <summary>
	/// The optional callback receives the login state before any bootstrap work.
	/// PartialInitBoostrap runs only when login succeeds.
	/// </summary>
	public void CheckLogInFB(Action<bool> _loginFinishedCallback = null)
	{
		FB.LogInWithReadPermissions(null, delegate(ILoginResult _result)
		{
			bool loggedIn = FB.IsLoggedIn;
			if (_loginFinishedCallback != null)
			{
				_loginFinishedCallback(loggedIn);
			}
			if (loggedIn)
			{
				// The social connect event is tracked only outside the initial bootstrap and only
				// when an access token exists.
				if (!InitBoostrapRunning && AccessToken.CurrentAccessToken != null)
				{
					EventTracker.Instance.SocialConnect(AccessToken.CurrentAccessToken.UserId);
				}
				PartialInitBoostrap("Logged into Facebook");
			}
		});
	}
	private IEnumerator ChangeGameStateWtCallback(Action _callback)
	{
		// Waits one frame before choosing the game state from the active scene's name.
		yield return null;
		ChoosePropperGameState(_callback, SceneManager.GetActiveScene().name);
	}
	/// <summary>
	/// Branches that load online data report through DoLocalSocialFinalWork, not through
	/// _checkCompleted. _checkCompleted is called only with false, when the local save is kept or
	/// the user info failed to load.
	/// </summary>
	private void CheckOnlineSocialDataWtCallbackBootStrap(Action<bool, UserInfo, GameData, OnlineTaskManagerData> _checkCompleted)
	{
		GFFOnlineManager.Instance.DownloadUserInfo(delegate(UserInfo onlineUserInfo, bool userInfoSuceed)
		{
			if (userInfoSuceed)
			{
				DateTime onlineLastTimeWriteLocalUtc = onlineUserInfo.GetLastTimeWriteLocalUtc();
				DateTime localLastTimeWriteLocalUtc = GameFSM.userSaveGame.user.GetLastTimeWriteLocalUtc();
				DateTime localLastTimeWriteOnlineUtc = GameFSM.userSaveGame.user.GetLastTimeWriteOnlineUtc();
				bool hasEverBeenUploaded = GameFSM.userSaveGame.user.GetHasEverBeenUploaded();
				// All three comparisons allow 3 seconds of slack. For example, a local write 5 s
				// after the last upload makes localChangedSinceUpload true, while a 2 s gap does
				// not.
				TimeSpan localSinceUpload = localLastTimeWriteLocalUtc - localLastTimeWriteOnlineUtc;
				TimeSpan onlineSinceUpload = onlineLastTimeWriteLocalUtc - localLastTimeWriteOnlineUtc;
				TimeSpan onlineSinceLocal = onlineLastTimeWriteLocalUtc - localLastTimeWriteLocalUtc;
				bool localChangedSinceUpload = localSinceUpload.TotalSeconds > 3.0;
				bool onlineChangedSinceUpload = onlineSinceUpload.TotalSeconds > 3.0;
				bool onlineNewerThanLocal = onlineSinceLocal.TotalSeconds > 3.0;
				// A forced maintenance update or a server-side maintenance loads the online save
				// without checking any timestamps.
				if (onlineUserInfo.forceMaintenanceUpdate || GFFOnlineManager.PerformingMaintenance)
				{
					this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
					{
						this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
					});
				}
				else if (onlineNewerThanLocal || onlineChangedSinceUpload)
				{
					// Here the online data is newer than the local write but not newer than the
					// last upload, so the online save is loaded.
					if (!onlineChangedSinceUpload)
					{
						this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
						{
							this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
						});
					}
					else if (!hasEverBeenUploaded)
					{
						// Both the editor and device paths load the online save when the local
						// save has never been uploaded.
						if (!UnityEngine.Application.isEditor)
						{
							this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
							{
								this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
							});
						}
						else
						{
							this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
							{
								this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
							});
						}
					}
					else if (GameFSM.Instance.MultiDeviceMode && localChangedSinceUpload)
					{
						// In multi-device mode the online save is loaded even when the local save
						// also changed since the upload.
						this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
						{
							this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
						});
					}
					else if (GameFSM.Instance.MultiDeviceMode)
					{
						this.LoadGameDataBootstrap(onlineUserInfo.gameDataUploadId, delegate(GameData onlineGameData, bool dataSucceed)
						{
							this.DoLocalSocialFinalWork(dataSucceed, onlineGameData, onlineUserInfo);
						});
					}
					else
					{
						// Both copies changed and multi-device mode is off, so the local save is
						// kept.
						_checkCompleted(false, null, null, null);
					}
				}
				else
				{
					// The online copy is not more than 3 s newer than either the local write or
					// the last upload.
					_checkCompleted(false, null, null, null);
				}
			}
			else
			{
				_checkCompleted(false, null, null, null);
			}
		});
	}
}
