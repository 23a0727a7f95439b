/*
 * Sends GameSparks LogEventRequests, each with one event key and optional attributes, and passes
 * the LogEventResponse, or values parsed from its ScriptData, to a callback once the response
 * arrives. Each callback is null-checked before it is invoked, and all parsing happens inside the
 * response delegate, so results are only available asynchronously. Some calls also write shared
 * game state: UpdateME stamps the user's online write time and UpdateCheck stores its result on
 * the save game. TryAddMissingEvent is synchronous and keeps per-instance tracking of event ids in
 * missingEventIds, invalidEventId and invalidEventIdRetryCount.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{

	public void TestCRMEvent(string playerId, Action<LogEventResponse> _OnCompleted)
	{
		// Forwards the raw response. The player id is sent as the PlayerId attribute of the
		// CreateProfile event.
		new LogEventRequest().SetEventKey("CreateProfile").SetEventAttribute("PlayerId", playerId).Send(delegate(LogEventResponse response)
		{
			if (_OnCompleted != null)
			{
				_OnCompleted(response);
			}
		});
	}

	public void ChangeUsername(Action<bool> callback, string userInputName)
	{
		new LogEventRequest().SetEventKey("ChangeUsername").SetEventAttribute("value", userInputName).Send(delegate(LogEventResponse response)
		{
			if (callback != null)
			{
				// The callback gets true only when the response has no errors. No server data is
				// read.
				callback(!response.HasErrors);
			}
		});
	}

	public void UpdateME(UserInfo userInfo, Action<LogEventResponse> _OnRequestCompleted)
	{
		new LogEventRequest().SetEventKey("updateMe").SetEventAttribute("player", userInfo.getUpdateMEText()).SetEventAttribute("device", GameSparksManager.getDeviceInfo()).Send(delegate(LogEventResponse response)
		{
			// Only a successful write refreshes the online write time, taken from TimeManager's
			// server time. A failed request leaves the previous time in place.
			if (!response.HasErrors)
			{
				userInfo.SetLastTimeWriteOnlineUtc(TimeManager.Instance.GetServerTime());
			}
			if (_OnRequestCompleted != null)
			{
				_OnRequestCompleted(response);
			}
		});
	}

	/// <summary>
	/// Returns true when the id is newly recorded, and false when it is already in missingEventIds
	/// or when its retry limit is exceeded.
	/// </summary>
	public bool TryAddMissingEvent(long eventTime, string eventId)
	{
		bool result;
		if (this.missingEventIds.Contains(eventId))
		{
			result = false;
		}
		else
		{
			this.missingEventIds.Add(eventId);
			// Counts repeated additions of one id. A different id restarts the count at 1. The
			// count grows only if the same id is absent from missingEventIds when it is added
			// again.
			if (this.invalidEventId != eventId)
			{
				this.invalidEventId = eventId;
				this.invalidEventIdRetryCount = 1;
			}
			else
			{
				this.invalidEventIdRetryCount++;
				// Example: the same id added a fourth time makes the count 4. That resets
				// multiplayer and clears the set, which also removes the id just added, and
				// returns false.
				if (this.invalidEventIdRetryCount > 3)
				{
					GameFSM.userSaveGame.ResetMultiplayer();
					this.missingEventIds.Clear();
					result = false;
					return result;
				}
			}
			result = true;
		}
		return result;
	}

	public void PlayerLoginRequest(Action<UserInfo, bool> _OnRequestCompleted)
	{
		new LogEventRequest().SetEventKey("playerLogin").Send(delegate(LogEventResponse response)
		{
			// userInfo stays null unless the response is error-free and carries a "player" object.
			// In that case the callback's bool is false.
			UserInfo userInfo = null;
			if (!response.HasErrors && response.ScriptData != null)
			{
				GSData gsdata = response.ScriptData.GetGSData("player");
				if (gsdata != null)
				{
					userInfo = new UserInfo();
					// Each stat is written through both its OLD setter and its current setter with
					// the same value. A missing int becomes 0.
					userInfo.OverridePlayerPowerOLD((gsdata.GetInt("playerPower") == null) ? 0 : gsdata.GetInt("playerPower").Value);
					userInfo.OverridePlayerPower((gsdata.GetInt("playerPower") == null) ? 0 : gsdata.GetInt("playerPower").Value);
					userInfo.OverrideXpOLD((gsdata.GetInt("XP") == null) ? 0 : gsdata.GetInt("XP").Value);
					userInfo.OverrideXp((gsdata.GetInt("XP") == null) ? 0 : gsdata.GetInt("XP").Value);
					userInfo.OverrideLevelOLD((gsdata.GetInt("level") == null) ? 0 : gsdata.GetInt("level").Value);
					userInfo.OverrideLevel((gsdata.GetInt("level") == null) ? 0 : gsdata.GetInt("level").Value);
					userInfo.OverrideFameOLD((gsdata.GetInt("fame") == null) ? 0 : gsdata.GetInt("fame").Value);
					userInfo.OverrideFame((gsdata.GetInt("fame") == null) ? 0 : gsdata.GetInt("fame").Value);
					userInfo.OverridePrestigeOLD((gsdata.GetInt("prestige") == null) ? 0 : gsdata.GetInt("prestige").Value);
					userInfo.OverridePrestige((gsdata.GetInt("prestige") == null) ? 0 : gsdata.GetInt("prestige").Value);
					userInfo.nationality = gsdata.GetString("nationality");
					userInfo.SetDeviceName(gsdata.GetString("deviceName"));
					userInfo.SetUserName(gsdata.GetString("customUserName"));
					userInfo.SetUserId(gsdata.GetString("playerID"));
					userInfo.SetDivision((gsdata.GetInt("division") == null) ? 0 : gsdata.GetInt("division").Value);
					userInfo.SetCountry(gsdata.GetString("country") ?? string.Empty);
					userInfo.forceMaintenanceUpdate = (gsdata.GetBoolean("force") != null && gsdata.GetBoolean("force").Value);
					userInfo.maintenance = (gsdata.GetBoolean("maintenance") != null && gsdata.GetBoolean("maintenance").Value);
					userInfo.banned = (gsdata.GetBoolean("banned") != null && gsdata.GetBoolean("banned").Value);
					userInfo.compatibilityVersion = ((gsdata.GetInt("compatibilityVersion") == null) ? 0 : gsdata.GetInt("compatibilityVersion").Value);
					userInfo.gameDataUploadId = (gsdata.GetString("gameDataUploadId") ?? string.Empty);
					// Season indexes default to -1 rather than 0 when the key is absent.
					userInfo.seasonIndex = ((gsdata.GetInt("seasonIndex") == null) ? (-1) : gsdata.GetInt("seasonIndex").Value);
					userInfo.multiplayerAttackSeasonIndex = ((gsdata.GetInt("multiplayerAttackSeasonIndex") == null) ? (-1) : gsdata.GetInt("multiplayerAttackSeasonIndex").Value);
					// OnLoad runs after the scalar fields are set but before multiplayerEvents and
					// the timestamps are filled in.
					userInfo.OnLoad();
					if (gsdata.ContainsKey("multiplayerEvents"))
					{
						foreach (KeyValuePair<string, object> keyValuePair in gsdata.GetGSData("multiplayerEvents").BaseData)
						{
							// An entry whose value is not a string or fails FromJSON is skipped
							// without notice, so one bad entry does not drop the others.
							try
							{
								UserInfo.MultiplayerEvent value = UserInfo.MultiplayerEvent.FromJSON((string)keyValuePair.Value);
								userInfo.multiplayerEvents.Add(keyValuePair.Key, value);
							}
							catch (Exception)
							{
							}
						}
					}
					// "time" is read as Unix epoch milliseconds. For example, 1000 gives
					// 1970-01-01 00:00:01 UTC, and a missing value gives the epoch itself. The
					// local and online write times get the same value.
					long? time = gsdata.GetLong("time");
					long milliseconds = (time != null) ? time.Value : 0L;
					DateTime t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					DateTime dateTimeServer = t.AddMilliseconds(Convert.ToDouble(milliseconds));
					userInfo.SetLastTimeWriteLocalUtc(dateTimeServer);
					userInfo.SetLastTimeWriteOnlineUtc(dateTimeServer);
				}
			}
			if (_OnRequestCompleted != null)
			{
				_OnRequestCompleted(userInfo, !response.HasErrors && userInfo != null);
			}
		});
	}

	public void SaveDeviceInfo(Action<LogEventResponse> _OnCompleted)
	{
		new LogEventRequest().SetEventKey("saveDevice").SetEventAttribute("device", GameSparksManager.getDeviceInfo()).Send(delegate(LogEventResponse _response)
		{
			if (_OnCompleted != null)
			{
				_OnCompleted(_response);
			}
		});
	}

	public void PlayerLocationCheck(Action<string, LogEventResponse> _onComplete)
	{
		new LogEventRequest().SetEventKey("locationCheck").Send(delegate(LogEventResponse response)
		{
			// On error the callback gets an empty country string together with the response.
			string country = (!response.HasErrors) ? response.ScriptData.GetString("country") : string.Empty;
			if (_onComplete != null)
			{
				_onComplete(country, response);
			}
		});
	}

	public void NTPServerTime(Action<DateTime?> _onComplete)
	{
		new LogEventRequest().SetEventKey("serverTime").Send(delegate(LogEventResponse response)
		{
			// Falls back to the local UTC clock on error, so the callback always gets a value. A
			// successful reply without serverTime yields the epoch.
			DateTime t = DateTime.UtcNow;
			if (!response.HasErrors)
			{
				long? serverTime = response.ScriptData.GetLong("serverTime");
				long milliseconds = (serverTime != null) ? serverTime.Value : 0L;
				t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				t = t.AddMilliseconds(milliseconds);
			}
			if (_onComplete != null)
			{
				_onComplete(new DateTime?(t));
			}
		});
	}

	public void UpdateCheck(Action<UpdateInfo, LogEventResponse> _OnComplete)
	{
		new LogEventRequest().SetEventKey("UpdateVersion").Send(delegate(LogEventResponse response)
		{
			// On error, a default UpdateInfo goes to the callback and is not stored on the save
			// game.
			UpdateInfo updateInfo = new UpdateInfo();
			if (response.HasErrors)
			{
				if (_OnComplete != null)
				{
					_OnComplete(updateInfo, response);
				}
				return;
			}
			if (response.ScriptData != null)
			{
				string androidGameVersion = response.ScriptData.GetString("AndroidGameVersion");
				string androidForcedUpdate = response.ScriptData.GetString("AndroidForcedUpdate");
				if (androidGameVersion != null)
				{
					updateInfo.minimumVersion = androidGameVersion;
				}
				if (androidForcedUpdate != null)
				{
					// bool.Parse accepts "true" or "false" in any letter case. Any other text
					// throws inside the delegate.
					updateInfo.isRequired = bool.Parse(androidForcedUpdate);
					if (GameFSM.Instance != null)
					{
						// Play is forbidden only when the server's version is greater than the
						// running gameVersion and the update is required. playForbidden keeps its
						// default when GameFSM.Instance is null.
						updateInfo.playForbidden = (GameFSM.Instance.IsVersionGreater(androidGameVersion, GameFSM.Instance.gameVersion) && updateInfo.isRequired);
					}
				}
				// Stored only when ScriptData is present, even if neither key was found.
				GameFSM.userSaveGame.updateInfo = updateInfo;
			}
			if (_OnComplete != null)
			{
				_OnComplete(updateInfo, response);
			}
		});
	}

	public void GetBanInfo(Action<BanInfo> _OnComplete)
	{
		new LogEventRequest().SetEventKey("playerBanCheck").Send(delegate(LogEventResponse response)
		{
			// ParseBanInfo receives ScriptData whether or not the response has errors.
			BanInfo banInfo = this.ParseBanInfo(response.ScriptData);
			if (_OnComplete != null)
			{
				_OnComplete(banInfo);
			}
		});
	}

	public void SendLog(GameLog log, Action<LogEventResponse> _OnComplete)
	{
		new LogEventRequest().SetEventKey("CRASHREPORT").SetEventAttribute("logs", log.logsText).Send(delegate(LogEventResponse response)
		{
			if (_OnComplete != null)
			{
				_OnComplete(response);
			}
		});
	}

	public void GetCollectionEntryAndUpdate<T>(string collectionName, string entryId, Action<LogEventResponse, T> _OnComplete) where T : CollectionEntry, new()
	{
		new LogEventRequest().SetEventKey("COLLECTIONENTRYWRITEONCE").SetEventAttribute("COLLECTIONNAME", collectionName).SetEventAttribute("baseID", entryId).Send(delegate(LogEventResponse _response)
		{
			// On error the callback gets default(T). Otherwise the "result" object is converted by
			// GetCollectionsEntryFromResponse.
			T responseData = default(T);
			if (_response.HasErrors)
			{
				if (_OnComplete != null)
				{
					_OnComplete(_response, responseData);
				}
			}
			else
			{
				GSData gsdata = _response.ScriptData.GetGSData("result");
				responseData = this.GetCollectionsEntryFromResponse<T>(gsdata);
				if (_OnComplete != null)
				{
					_OnComplete(_response, responseData);
				}
			}
		});
	}

	public void GetLeaderboardData(Action<Dictionary<string, object>, bool> callback)
	{
		new LogEventRequest().SetEventKey("leaderboardSnapshot").Send(delegate(LogEventResponse response)
		{
			// leaderboard stays null on error or when "result" is absent. The callback's bool
			// reflects only errors, so it can be true while the dictionary is null.
			Dictionary<string, object> leaderboard = null;
			if (!response.HasErrors)
			{
				GSData gsdata = response.ScriptData.GetGSData("result");
				if (gsdata != null)
				{
					leaderboard = (Dictionary<string, object>)gsdata.BaseData;
				}
			}
			if (callback != null)
			{
				callback(leaderboard, !response.HasErrors);
			}
		});
	}

	public void GetServerConstants(Action<LogEventResponse> _OnComplete)
	{
		// The raw response is forwarded, and any reading of the constants is left to the callback.
		new LogEventRequest().SetEventKey("serverConstantsGet").Send(delegate(LogEventResponse response)
		{
			if (_OnComplete != null)
			{
				_OnComplete(response);
			}
		});
	}

}
