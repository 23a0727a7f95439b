using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.Api.Requests;
using System;
using GameSparks.Api.Messages;
using UnityEngine.Networking;
using System.Text;
using Cysharp.Threading.Tasks;

public partial class GameSparksManager : MonoBehaviour
{
	public void AddBriefShield(string _defenderId, Action<LogEventResponse> _onComplete)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_ADD_BRIEF_SHIELD().Set_defenderId(_defenderId).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					_onComplete(response);
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse);
		}
	}

    public void SubtractShield(string _targetPlayerId, float _hours, Action<LogEventResponse> _onComplete)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_SUBTRACT_SHIELD().Set_hours(_hours.ToString()).Set_targetPlayerId(_targetPlayerId).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					_onComplete(response);
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse);
		}
	}

	/// <summary>
	/// matchResult is used only to read the shield multiplier; everything else sent comes from
	/// _summary.
	/// </summary>
	public void UploadMatchResult(string _ongoingMatchId, MatchResultSummary _summary, MatchResult matchResult, Action<LogEventResponse> _onCompleted)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			// Defaults to 1 when the snapshot's base match cannot be loaded as a MultiplayerEvent.
			float shieldMultiplier = 1f;
			MultiplayerEvent loadBaseMatch = matchResult.matchSnapshot.LoadBaseMatch<MultiplayerEvent>();
			if (loadBaseMatch != null)
			{
				shieldMultiplier = loadBaseMatch.shieldMultiplier;
			}
			SaveMatchResult(_ongoingMatchId, _summary, shieldMultiplier, _onCompleted);
		}
		else if (_onCompleted != null)
		{
			_onCompleted(logEventErrorResponse);
		}
	}

    private void SaveMatchResult(string ongoingMatchId, MatchResultSummary summary, float shieldMultiplier, Action<LogEventResponse> callback)
    {
        // Numeric fields are sent as strings built with ToString, while playerPower,
        // combatPowerMean and attackerFameDiff are passed as they are.
        new LogEventRequest_SAVE_MATCH_RESULT()
            .Set_attackerId(summary.attacker.playerId)
            .Set_attackerCityLevel(summary.attacker.cityLevel.ToString())
            .Set_attackerFame(summary.attacker.fame.ToString())
            .Set_attackerMetalevel(summary.attacker.metalevel.ToString())
            .Set_attackerName(summary.attacker.name)
            .Set_attackerRemainingLifePercentage(summary.attacker.remainingLifePercentage.ToString())
            .Set_attackerTotalPower(summary.attacker.totalPower.ToString())
            .Set_attackerPlayerPower(summary.attacker.playerPower)
            .Set_attackerCombatPowerMean(summary.attacker.combatPowerMean)
            .Set_defenderId(summary.defender.playerId)
            .Set_defenderCityLevel(summary.defender.cityLevel.ToString())
            .Set_defenderFame(summary.defender.fame.ToString())
            .Set_defenderMetalevel(summary.defender.metalevel.ToString())
            .Set_defenderName(summary.defender.name)
            .Set_defenderRemainingLifePercentage(summary.defender.remainingLifePercentage.ToString())
            .Set_defenderTotalPower(summary.defender.totalPower.ToString())
            .Set_defenderPlayerPower(summary.defender.playerPower)
            .Set_defenderCombatPowerMean(summary.defender.combatPowerMean)
            .Set_revengeTaken((summary.revengeTaken))
            .Set_rewardClaimed(summary.rewardClaimed ? 1 : 0)
            .Set_uploadId(summary.uploadId)
            .Set_eventId(summary.eventId)
            .Set_winnerId(summary.winnerId)
            .Set_ongoingMatchId(ongoingMatchId)
            .Set_gameVersion(summary.gameVersion)
            .Set_compatibilityVersion((summary.compatibilityVersion))
            .Set_shieldTimeMultiplier(shieldMultiplier.ToString())
            .Set_matchSnapshotId(summary.matchSnapshotId.ToString())
            .Set_matchDifficulty(summary.difficulty.ToString())
            .Set_attackerFameDiff(summary.attackerFameDiff)
            .Send(delegate (LogEventResponse response)
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
    }

	/// <summary>
	/// Sends without the onlineActivated and GS.Available check the other requests use, and the
	/// callback is invoked without a null check.
	/// </summary>
	public void CheckSeasonEnd(Action<bool> callback)
	{
		LogEventRequest_CHECK_SEASON_END request = new LogEventRequest_CHECK_SEASON_END();
		request.Send(delegate (LogEventResponse response)
		{
            ProcessSeasonResponse(response);
            // The result comes from liveData after ProcessSeasonResponse has updated it, not from
            // the response directly.
            callback(GameFSM.liveData.IsLeagueSeasonFinished());
        });

    }

    #region Season Update Logic

    /// <summary>
    /// Only saves at V2 or V3 read season data from the server; V1 and unknown versions fall
    /// through with seasonIndex -1 and seasonEnd MinValue, which are still stored and saved.
    /// </summary>
    private void ProcessSeasonResponse(LogEventResponse response)
    {
        int seasonIndex = -1;
        DateTime seasonEnd = DateTime.MinValue;

        switch (SaveGameManager.SavedVersion)
        {
            case SaveGameManagerVersion.V1:
            default:

                break;

            case SaveGameManagerVersion.V2:
            case SaveGameManagerVersion.V3:

                // The season-change branch runs only when the response carries SEASON_ENDED, and
                // uses that index.
                if (response.ScriptData != null)
                {
                    if (response.ScriptData.ContainsKey("SEASON_ENDED"))
                    {
                        seasonIndex = (int)response.ScriptData.GetInt("SEASON_ENDED");
                        // SEASON_END_DATE is read without a key check, so the response is expected
                        // to send it together with SEASON_ENDED.
                        long timestamp = (long)response.ScriptData.GetLong("SEASON_END_DATE");
                        seasonEnd = EpochToDateTime(timestamp);
                    }
                }

                if (seasonIndex != -1)
                {
                    UserInfo userInfo = GameFSM.userSaveGame.GetUserInfo();
                    LeagueEvent leagueEvent = MatchsFactory.Instance.leagueEvent;

                    if (userInfo.CheckSeasonChangeOperations(leagueEvent, seasonIndex))
                    {
                        GameFSM.liveData.seasonIndex = seasonIndex;
                   
                    }
                }
                break;
        }

        // Runs on every path, so a response without season data resets seasonEnd to
        // DateTime.MinValue and saves.
        GameFSM.liveData.seasonEnd = seasonEnd;
        SaveGameManager.Instance.SaveGame();
    }

    #endregion

    public void RetrieveMatchResults(bool bWantToDeleteResults, Action<LogEventResponse, List<MatchResultSummary>> _onComplete)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			// The flag is sent as 1 to delete results on the server and 0 to keep them.
			new LogEventRequest_RETRIEVE_MATCH_RESULTS().Set_deleteResults((!bWantToDeleteResults) ? 0 : 1).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					// ScriptData is read without a null check when the callback is present.
					_onComplete(response, response.ScriptData.GetMatchSummaries("MATCH_RESULTS"));
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse, null);
		}
	}

	public void SaveOngoingMatch(string attackerId, string defenderId, string matchSnapshotUploadId, Action<LogEventResponse> _onComplete)
    {
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_SAVE_ONGOING_MATCH().Set_attackerId(attackerId).Set_defenderId(defenderId).Set_matchSnapshotUploadId(matchSnapshotUploadId).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					_onComplete(response);
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse);
		}
	}

	public void RetrieveOngoingMatches(bool _bWantToDeleteResults, ConversionMode _conversionMode, Action<LogEventResponse, List<OngoingMatch>> _onComplete)
	{
		// The offline path hands back this empty list rather than null.
		List<OngoingMatch> result = new List<OngoingMatch>();
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			// Unlike RetrieveMatchResults, the delete flag goes out as the text of the bool.
			new LogEventRequest_RETRIEVE_ONGOING_MATCHES().Set_wantToDeleteResults(_bWantToDeleteResults.ToString()).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
						// ScriptData is only parsed when a callback exists, since the parse only
						// feeds the callback.
						ScriptDataUtils.GetCombatSimulationData(response.ScriptData, out result);

						// Kept out of the build: another program's per-side stats (combatPlayerA/B, player/enemy start values) that no class of the game has.
#if ONGOING_MATCH_START_STATS
						if (result != null)
						{
							for (int i = 0; i < result.Count; i++)
							{
								var res = result[i];

								// Matches without simulation data keep whatever player stats came
								// with them.
								if (res.combatSimulationData == null)
                                {
									continue;
                                }

								// Overwrites each side's stats with the values recorded at the
								// start of the simulation; A takes the player fields, B the enemy
								// fields.
								result[i].combatPlayerA.cityLevel = res.combatSimulationData.playerStartCityLevel;
								result[i].combatPlayerB.cityLevel = res.combatSimulationData.enemyStartCityLevel;
								result[i].combatPlayerA.metalevel = res.combatSimulationData.playerStartGladiatorLevel;
								result[i].combatPlayerB.metalevel = res.combatSimulationData.enemyStartGladiatorLevel;
								result[i].combatPlayerA.fame = res.combatSimulationData.playerStartFame;
								result[i].combatPlayerB.fame = res.combatSimulationData.enemyStartFame;
								result[i].combatPlayerA.remainingLifePercentage = res.combatSimulationData.playerStartRemainingLifePercentage;
								result[i].combatPlayerB.remainingLifePercentage = res.combatSimulationData.enemyStartRemainingLifePercentage;
								result[i].combatPlayerA.combatPower = res.combatSimulationData.playerStartCombatPower;
								result[i].combatPlayerB.combatPower = res.combatSimulationData.enemyStartCombatPower;
							}
						}
#endif

						_onComplete(response, result);
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse, result);
		}
	}

	public void UpdateCombatSimulationData(string _ongoingMatchId, CombatSimulator.CombatSimulatorData _combatSimulatorData, Action<LogEventResponse> _onComplete)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			// The simulator state travels to the server as a serialized string.
			string combatSimulationDataJson = GFFSerializator<CombatSimulator.CombatSimulatorData>.Serialize(_combatSimulatorData);
			new LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA().Set_ongoingMatchId(_ongoingMatchId).Set_combatSimulationDataJson(combatSimulationDataJson).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					_onComplete(response);
				}
			});
		}
		else if (_onComplete != null)
		{
			_onComplete(logEventErrorResponse);
		}
	}

	public void PostToLeaderBoard(long score, string cityName, Action<LogEventResponse> _OnLogEventResponse)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_POST_SCORE().Set_CITY_NAME(cityName).Set_SCORE(score).Send(delegate(LogEventResponse response)
			{
				if (_OnLogEventResponse != null)
				{
					_OnLogEventResponse(response);
				}
			});
		}
		else if (_OnLogEventResponse != null)
		{
			_OnLogEventResponse(logEventErrorResponse);
		}
	}

	public void UploadBinaryFileRequest(string filename, byte[] fileData, Action<UploadCompleteMessage> _OnUploadComplete, string playerID = null, bool updateUserInfo = false)
	{
		UploadFileTypeRequest(filename, "application/octet-stream", fileData, _OnUploadComplete, playerID, updateUserInfo);
	}

	protected void UploadFileTypeRequest(string filename, string fileType, byte[] fileData, Action<UploadCompleteMessage> _OnUploadComplete, string playerID, bool updateUserInfo)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			Action<UploadCompleteMessage> wrapper = null;
			if (_OnUploadComplete != null)
			{
				// The wrapper removes itself when it fires, so each caller's callback runs for at
				// most one upload-complete message instead of piling up on the static Listener.
				wrapper = delegate(UploadCompleteMessage message)
				{
					UploadCompleteMessage.Listener -= wrapper;
					_OnUploadComplete(message);
				};
				// Removing before adding keeps the same wrapper from being subscribed twice; at
				// this point it is a fresh delegate, so the removal has nothing to match.
				UploadCompleteMessage.Listener -= wrapper;
				UploadCompleteMessage.Listener += wrapper;
			}
			// targetId is sent even when playerID is null, so the upload then carries a null
			// target.
			GSRequestData sendData = new GSRequestData().AddString("targetId", playerID);
			GSRequestData scriptData = new GSRequestData(new Dictionary<string, object> { { "Filename", filename } });
			if (updateUserInfo)
			{
				UserInfo userInfo = GameFSM.userSaveGame.GetUserInfo();
				IDictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (KeyValuePair<string, UserInfo.MultiplayerEvent> multiplayerEvent in userInfo.GetMultiplayerEvents())
				{
					dictionary.Add(multiplayerEvent.Key, UserInfo.MultiplayerEvent.ToJSON(multiplayerEvent.Value));
				}
				GSData multiplayerEvents = new GSData(dictionary);
				string customUserName = userInfo.GetUserName();
				int playerPower = userInfo.GetPlayerPower();
				int xP = userInfo.GetXp();
				int level = userInfo.GetLevel();
				int fame = userInfo.GetFame();
				int prestige = userInfo.GetPrestige();
				string nationality = userInfo.nationality;
				int division = userInfo.GetDivision();
				// A profile under maintenance reports the fixed device name "Studio Support"
				// instead of the real device, here and in UploadUserInfo.
				string deviceName = ((!userInfo.IsUnderMaintenance()) ? userInfo.GetDeviceName() : "Studio Support");
				string gameVersion = userInfo.gameVersion;
				int compatibilityVersion = userInfo.GetCompatibilityVersion();
				string fightersName = GameFSM.gameData.GetFightersName();
				// iconIndex is always sent as 0 from this path.
				int iconIndex = 0;
				int gems = GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN, true);
				int wood = GFFResourcesManager.Instance.GetResource(ResourceTypes.WOOD, true);
				int gold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD, true);
				// Highest fighter meta level; stays 0 when gameData is null or has no fighters.
				int maxMetaLevel = 0;
				if (GameFSM.gameData != null)
				{
					for (int i = 0; i < GameFSM.gameData.fighters.Count; i++)
					{
						int metaLevel = GameFSM.gameData.fighters[i].GetMetaLevel(true);
						if (metaLevel > maxMetaLevel)
						{
							maxMetaLevel = metaLevel;
						}
					}
				}
				int multiplayerAttackSeasonIndex = userInfo.multiplayerAttackSeasonIndex;
				IDictionary<string, object> userInfoData = new Dictionary<string, object>();
				userInfoData.Add("customUserName", customUserName);
				userInfoData.Add("playerPower", playerPower);
				userInfoData.Add("XP", xP);
				userInfoData.Add("level", level);
				userInfoData.Add("fame", fame);
				userInfoData.Add("prestige", prestige);
				// "_a" carries the same value as "fame"; both keys are filled from one read.
				userInfoData.Add("_a", fame);
				userInfoData.Add("nationality", nationality);
				userInfoData.Add("multiplayerEvents", multiplayerEvents);
				userInfoData.Add("division", division);
				userInfoData.Add("deviceName", deviceName);
				userInfoData.Add("gameVersion", gameVersion);
				userInfoData.Add("compatibilityVersion", compatibilityVersion);
				userInfoData.Add("gladiatorsName", fightersName);
				userInfoData.Add("iconIndex", iconIndex);
				userInfoData.Add("gems", gems);
				userInfoData.Add("wood", wood);
				userInfoData.Add("gold", gold);
				userInfoData.Add("maxGladiatorLevel", maxMetaLevel);
				userInfoData.Add("seasonIndex", multiplayerAttackSeasonIndex);
				sendData.Add("userInfo", new GSData(userInfoData));
				// Milliseconds since the Unix epoch in UTC, e.g. 1970-01-01 00:00:01 gives 1000.
				sendData.Add("time", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
			}
			// The upload URL is requested first; the bytes only go out after the response, through
			// the overload that takes the response.
			new GetUploadUrlRequest().SetScriptData(scriptData).SetUploadData(sendData).Send(delegate (GetUploadUrlResponse response)
			{
				if (response.HasErrors)
				{
					if (wrapper != null)
					{
						UploadCompleteMessage.Listener -= wrapper;
						_OnUploadComplete(uploadCompleteErrorMessage);
					}
					return;
				}
				UploadFileTypeRequest(response, fileData, fileType, filename);
			});
		}
		else if (_OnUploadComplete != null)
		{
			// Offline, only the caller's callback gets the shared error message; no Listener
			// wrapper was subscribed.
			_OnUploadComplete(uploadCompleteErrorMessage);
		}
	}

	public void DeleteFile(string _uploadId, Action<LogEventResponse> _onComplete)
	{
		// An empty or null upload id is answered with the error response without contacting the
		// server.
		if (onlineActivated && GameSparks.Core.GS.Available && !string.IsNullOrEmpty(_uploadId))
		{
			new LogEventRequest_DELETE_UPLOAD().Set_uploadId(_uploadId).Send(delegate(LogEventResponse response)
			{
				if (_onComplete != null)
				{
					_onComplete(response);
				}
			});
		}
		else
		{
			if (_onComplete != null)
			{
				_onComplete(logEventErrorResponse);
			}
		}
	}

	/// <summary>
	/// Posts the bytes to the upload URL the response carries.
	/// </summary>
	protected void UploadFileTypeRequest(GetUploadUrlResponse response, byte[] fileData, string fileType, string filename)
	{
		StartCoroutine(DoUploadTextFile(fileData, fileType, response.Url, filename));
	}

	protected IEnumerator DoUploadTextFile(byte[] fileData, string fileType, string uploadUrl, string filename)
	{
		WWWForm postForm = new WWWForm();
		postForm.AddField("policy", fileType);
		postForm.AddBinaryData("file", fileData, filename);
		UnityWebRequest www = UnityWebRequest.Post(uploadUrl, postForm);
		yield return www.SendWebRequest();
		// Only network errors are reported; an HTTP error status is still logged as finished.
		if (www.isNetworkError)
		{
			UnityEngine.Debug.Log("Could not upload file: " + www.error);
		}
		else
		{
			UnityEngine.Debug.Log("Finished uploading file: " + filename);
		}
	}

	public void DownloadFileRequest(string uploadId, Action<GetUploadedResponse, byte[]> _OnFinishedDownload, bool unzipStream = true)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new GetUploadedRequest().SetUploadId(uploadId).Send(delegate(GetUploadedResponse response)
			{
				if (response.HasErrors)
				{
					if (_OnFinishedDownload != null)
					{
						_OnFinishedDownload(response, null);
					}
				}
				else
				{
                    // With no errors, the file is fetched from the response's URL; unzipStream is
                    // not passed on.
                    StartCoroutine(DoFileDownload(response, _OnFinishedDownload));
                }
			});
		}
		else if (_OnFinishedDownload != null)
		{
			_OnFinishedDownload(getUploadErrorResponse, null);
		}
	}

	protected IEnumerator DoFileDownload(GetUploadedResponse response, Action<GetUploadedResponse, byte[]> _OnFinishedDownload)
	{
		if (response.HasErrors)
		{
			if (_OnFinishedDownload != null)
			{
				_OnFinishedDownload(getUploadErrorResponse, null);
			}
			yield break;
		}
		string url = response.Url;
		UnityWebRequest www = UnityWebRequest.Get(url);
		yield return www.SendWebRequest();
		if (www.isNetworkError || www.isHttpError)
		{
			if (_OnFinishedDownload != null)
			{
				_OnFinishedDownload(getUploadErrorResponse, null);
			}
		}
		else if (_OnFinishedDownload != null)
		{
			byte[] data = www.downloadHandler.data;
			// The bytes are read as ASCII text only to check whether they hold a compressed
			// stream; otherwise the raw bytes are returned.
			String retrievedString = Encoding.ASCII.GetString(www.downloadHandler.data);
			if (CompressorManager.Instance.IsStreaming(retrievedString))
			{
				byte[] buffer = CompressorManager.Instance.Decompress(CompressorManager.Instance.StreamLength(retrievedString), CompressorManager.Instance.InputStreamData(retrievedString));
				_OnFinishedDownload(response, buffer);
			} else
			{
				_OnFinishedDownload(response, data);
			}
		}
		yield break;
	}

	public void GetPlayerFilesId(string playerId, Action<string, string> _OnComplete)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_GET_PLAYERS_FILES_ID().Set_targetPlayerId(playerId).Send(delegate(LogEventResponse response)
			{
				if (_OnComplete != null)
				{
					// The ids are built from playerId alone; the response content is not read, and
					// an error response still yields them.
					_OnComplete("saveGame_" + playerId, "userInfo_" + playerId);
				}
			});
		}
		else if (_OnComplete != null)
		{
			_OnComplete(null, null);
		}
	}

	public void DeleteOrphanFiles(Action<LogEventResponse> _OnCompleted)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_DELETE_ORPHAN_FILES().Send(delegate(LogEventResponse response)
			{
				if (_OnCompleted != null)
				{
					_OnCompleted(response);
				}
			});
		}
		else if (_OnCompleted != null)
		{
			_OnCompleted(logEventErrorResponse);
		}
	}

	public void ReplaceBatchUpload(string batchId, Action<LogEventResponse> _OnCompleted)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			new LogEventRequest_REPLACE_BATCH_UPLOAD().Set_batchId(batchId).Send(delegate(LogEventResponse response)
			{
				if (_OnCompleted != null)
				{
					_OnCompleted(response);
				}
			});
		}
		else if (_OnCompleted != null)
		{
			_OnCompleted(logEventErrorResponse);
		}
	}

	public void PostFameAndPower(int fame, int power, string country, Action<bool> callback)
	{
		// Sent without the online availability check the other requests use.
		LogEventRequest_POST_FAME_AND_POWER request = new LogEventRequest_POST_FAME_AND_POWER();
		request.Set_SCORE1(fame);
		request.Set_SCORE2(power);
		request.Set_COUNTRY(country);
		request.Send(delegate(LogEventResponse response)
		{
			bool success = false;
			if (!response.HasErrors)
			{
				success = true;
			}
			if (callback != null)
			{
				callback(success);
			}
		});
	}

	public void UploadUserInfo(UserInfo userInfo, Action<LogEventResponse> _OnRequestCompleted, string maintenancePlayerId = null)
	{
		if (onlineActivated && GameSparks.Core.GS.Available && userInfo != null)
		{
			IDictionary<string, object> dictionary = new Dictionary<string, object>();
			foreach (KeyValuePair<string, UserInfo.MultiplayerEvent> multiplayerEvent in userInfo.GetMultiplayerEvents())
			{
				dictionary.Add(multiplayerEvent.Key, UserInfo.MultiplayerEvent.ToJSON(multiplayerEvent.Value));
			}
			GSData data = new GSData(dictionary);
			LogEventRequest_SAVE_USER_INFO request = new LogEventRequest_SAVE_USER_INFO()
				.Set_fame(userInfo.GetFame())
				.Set_level(userInfo.GetLevel())
				.Set_nationality(userInfo.nationality)
				.Set_playerPower(userInfo.GetPlayerPower())
				.Set_XP(userInfo.GetXp())
				.Set_deviceName((!userInfo.IsUnderMaintenance()) ? userInfo.GetDeviceName() : "Studio Support")
				.Set_customUserName(userInfo.GetUserName())
				.Set_multiplayerEvents(data)
				.Set_division(userInfo.GetDivision())
				.Set_force((!userInfo.forceMaintenanceUpdate) ? "false" : "true")
				.Set_compatibilityVersion(userInfo.GetCompatibilityVersion())
				.Set_gameDataUploadId(userInfo.gameDataUploadId)
				.Set_gameVersion(userInfo.gameVersion)
				.Set_gladiatorsName(GameFSM.gameData.GetFightersName());

			// A device id is added only when gameData's version is newer than "v.1.4" and
			// GameFSM.Instance exists.
			if (GameFSM.Instance != null && GameFSM.Instance.IsVersionGreater(GameFSM.gameData.gameVersion, "v.1.4"))
			{
				request.Set_deviceId(GFFOnlineManager.Instance.UniqueIdentifier);
			}

			if (maintenancePlayerId != null)
			{
				request.Set_manteinancePlayerId(maintenancePlayerId);
			}

			request.Send(delegate(LogEventResponse response)
			{
				if (_OnRequestCompleted != null)
				{
					_OnRequestCompleted(response);
				}
			});
		}
		else
		{
			if (_OnRequestCompleted != null)
			{
				_OnRequestCompleted(logEventErrorResponse);
			}
		}
	}

	public void DownloadUserInfo(Action<UserInfo, bool> _OnRequestCompleted, string playerId)
	{
		if (onlineActivated && GameSparks.Core.GS.Available)
		{
			LogEventRequest_LOAD_USER_INFO logEventRequest_LOAD_USER_INFO = new LogEventRequest_LOAD_USER_INFO();
			if (playerId != null)
			{
				logEventRequest_LOAD_USER_INFO.Set_playerIdTarget(playerId);
			}
			logEventRequest_LOAD_USER_INFO.Send(delegate(LogEventResponse response)
			{
				if (_OnRequestCompleted != null)
				{
					// ScriptData is converted without a null or error check; the load succeeded
					// when the answer has no error and holds a user info.
					UserInfo scriptData = response.ScriptData.GetUserInfoConvert();
					_OnRequestCompleted(scriptData, !response.HasErrors && scriptData != null);
				}
			});
		}
		else if (_OnRequestCompleted != null)
		{
			// Offline, the caller gets a null UserInfo.
			_OnRequestCompleted(null, false);
		}
	}
}
