/*
 * Wraps the GameSparks client API for in-game messages, server properties, events and offers,
 * clans, and clan chat. Each public method builds a request, sends it, and turns the asynchronous
 * response into plain values for a caller-supplied callback. Some methods first check
 * onlineActivated and GS.Available. Incoming server pushes arrive through the listener methods:
 * script messages are parsed into OnlineMessage objects and team chat into ClanMessage objects.
 * These are broadcast to the multicast delegates onlineMessageCallback and clanChatCallback, which
 * callers manage with the Add and Remove methods.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using GameSparks.Api.Messages;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
	/// <summary>
	/// When offline or the GameSparks service is unavailable, no request is made and the callback
	/// runs at once with the stored dismissMessageErrorResponse instead of a server answer.
	/// </summary>
	public void DismissMessage(OnlineMessage _message, Action<DismissMessageResponse> _onComplete)
	{
		if (onlineActivated && GS.Available)
		{
			new DismissMessageRequest().SetMessageId(_message.id).Send((_responseDM) =>
			{
				if (_onComplete != null)
					_onComplete(_responseDM);
			});
		}
		else
		{
			if (_onComplete != null)
				_onComplete(dismissMessageErrorResponse);
		}
	}

	/// <summary>
	/// Each of these four typed script-message handlers hands its message to RecievedOnlineMessage,
	/// so every kind is parsed and delivered the same way.
	/// </summary>
	public void RecievedBannedMessage(ScriptMessage_BANNED_MESSAGE gsMessage)
	{
		RecievedOnlineMessage(gsMessage);
	}

	public void RecievedPushMessage(ScriptMessage_ONLINE_MESSAGE_PUSH gsMessage)
	{
		RecievedOnlineMessage(gsMessage);
	}

	public void RecievedNoPushMessage(ScriptMessage_ONLINE_MESSAGE_NO_PUSH gsMessage)
	{
		RecievedOnlineMessage(gsMessage);
	}

	public void RecievedMatchFinishedMessage(ScriptMessage_MATCH_FINISHED gsMessage)
	{
		RecievedOnlineMessage(gsMessage);
	}


	/// <summary>
	/// Reads the payload at data.extra and deserializes it as an OnlineMessage, then delivers it to
	/// every registered online-message callback.
	/// </summary>
	public void RecievedOnlineMessage(GameSparks.Api.Messages.ScriptMessage gsMessage)
	{
		var json = gsMessage.JSONString;
		// The message is re-read from its raw JSON text so its nested "data" object can be walked
		// as GSData.
		var data = new GSData(GSJson.From(json));

		var responseData = data.GetGSData("data");

		if (responseData != null)
		{
			var extra = responseData.GetString("extra");
			if (extra != null)
			{
				// A deserialization failure is swallowed here, so the message stays null and no
				// callback is invoked for it.
				OnlineMessage onlineMessage = null;

				try
				{
					onlineMessage = GFFSerializator<OnlineMessage>.Deserialize(extra);

				}
				catch (Exception)
				{
				}

				if (onlineMessageCallback != null)
				{
					if (onlineMessage != null)
					{
						// The server message id overwrites whatever id the payload held, so
						// DismissMessage later targets this exact message.
						onlineMessage.id = gsMessage.MessageId;
						onlineMessageCallback(onlineMessage);
					}
				}
			}
		}
	}

	/// <summary>
	/// Callbacks are combined into one multicast delegate; adding the same delegate twice means it
	/// runs twice per message.
	/// </summary>
	public void AddOnlineMessageCallback(Action<OnlineMessage> callback)
	{
		onlineMessageCallback += callback;
	}

	public void RemoveOnlineMessageCallback(Action<OnlineMessage> callback)
	{
		onlineMessageCallback -= callback;
	}




	/// <summary>
	/// Requests one page of important messages: entryCount is the page size and offset the number
	/// to skip. The callback gets the list and true, or an empty list and false on error.
	/// </summary>
	public void GetImportantMessages<T>(int entryCount, int offset, string messageType, bool includeConsumed, Action<List<T>, bool> callback) where T : class
	{
		// An empty or null type is sent as the literal text "null" rather than an empty field; the
		// state, delete and join-request methods below do the same.
		if (string.IsNullOrEmpty(messageType))
			messageType = "null";

		new LogEventRequest_GET_IMPORTANT_MESSAGES()
			//pageSize
			.Set_entryCount(entryCount)
			//skip
			.Set_offset(offset)
			.Set_type(messageType)
			.Set_includeConsumed(includeConsumed ? 1 : 0)
			.Send((response) =>
			{
				if (response.HasErrors)
				{
					if (callback != null)
						callback(new List<T>(), false);
					return;
				}

				var json = response.JSONString;
                //gsMessages list
                var data = new GSData(GSJson.From(json));

				// Each entry is handed on as its data (object) or read into T.
				var messages = data.GetGSDataList("list") ?? new List<GSData>();

				// Entries keep the order of the server's "list" array; a missing list yields an
				// empty result with success true.
				var resultList = new List<T>();
				foreach (var message in messages)
					resultList.Add(message as T ?? JsonConvert.DeserializeObject<T>(message.JSON));

				if (callback != null)
					callback(resultList, true);
			});
	}

	/// <summary>
	/// The seen, consumed and deleted flags are sent as given, with no check of their range; the
	/// callback receives true only when the response has no errors.
	/// </summary>
	public void SetImportantMessageState(string messageId, int seen, int consumed, int deleted, long timestamp, string messageType, Action<bool> callback)
	{
		if (string.IsNullOrEmpty(messageId))
			messageId = "null";

		if (string.IsNullOrEmpty(messageType))
			messageType = "null";

		new LogEventRequest_SET_IMPORTANT_MESSAGE_STATE()
			.Set_messageId(messageId)
			.Set_seen(seen)
			.Set_consumed(consumed)
			.Set_deleted(deleted)
			.Set_timestamp(timestamp)
			.Set_type(messageType)
			.Send((response) =>
			{
				if (callback != null)
				{
					if (response.HasErrors)
					{
						callback(false);
					}
					else
					{
						callback(true);
					}
				}
			});
	}

	/// <summary>
	/// Asks the server to purge old messages using the expiry and consumed day counts and the type
	/// filter; success is reported as a bool.
	/// </summary>
	public void DeleteOldMessages(int expiryDays, int consumedDays, string typeFilter, Action<bool> callback)
	{
		if (string.IsNullOrEmpty(typeFilter))
			typeFilter = "null";

		new LogEventRequest_DELETE_OLD_MESSAGES()
			.Set_expiryDays(expiryDays)
			.Set_consumedDays(consumedDays)
			.Set_typeFilter(typeFilter)
			.Send((response) =>
			{
				if (callback != null)
				{
					if (response.HasErrors)
					{
						callback(false);
					}
					else
					{
						callback(true);
					}
				}
			});
	}

	/// <summary>
	/// The subscribe flag is sent as 1 or 0 under the given push key.
	/// </summary>
	public void SetPushSuscriptionState(string pushKey, bool subscribe, Action<bool> callback)
	{
		new LogEventRequest_SET_PUSH_MESSAGE_FLAG()
			.Set_key(pushKey)
			.Set_state(subscribe ? 1 : 0)
			.Send((response) =>
			{
				if (callback != null)
				{
					if (response.HasErrors)
					{
						callback(false);
					}
					else
					{
						callback(true);
					}
				}
			});
	}

	/// <summary>
	/// The callback's first bool is the subscription state and the second whether the read
	/// succeeded.
	/// </summary>
	public void GetPushSubscriptionState(string pushKey, Action<bool, bool> callback)
	{
		new LogEventRequest_GET_PUSH_MESSAGE_FLAG()
			.Set_key(pushKey)
			.Send((response) =>
			{
				if (callback != null)
				{
					// An error or a missing "result" gives (false, false); a numeric result of 1
					// gives (true, true), and any other number, such as 0, gives (false, true).
					if (response.HasErrors || string.IsNullOrEmpty(response.BaseData.GetString("result")))
					{
						callback(false, false);
					}
					else if ((int)response.BaseData.GetNumber("result") == 1)
					{
						callback(true, true);
					}
					else
					{
						callback(false, true);
					}
				}
			});
	}

	/// <summary>
	/// Sends the collection name and the ids of completed events. Active entries returned under
	/// "actives" are converted to T through GetOnlineSinglePlayerEvents. When offline, no request
	/// is sent and the callback is not called.
	/// </summary>
	public void GetActiveSinglePlayerAndSeasonEvents<T>(string _collectionName, string[] _completedEventsIds, Action<LogEventResponse, T[]> _onComplete) where T : CollectionEntry, new()
	{
		if (onlineActivated && GS.Available)
		{
			// The string array goes through JSON text and back so it can be attached to the
			// request as GSData.
			var jsonArray = GSJson.To(_completedEventsIds);

			IDictionary<string, object> dictionary = GSJson.From(jsonArray);

			var eventData = new GSData(dictionary);

			new LogEventRequest_GET_SP_AND_SEASON_EVENTS()
				.Set_collectionName(_collectionName)
				.Set_arrayOfExceptions(eventData).Send((response) =>
				{
					// Logs the raw base data of every response, successful or not.
					Debug.Log("RESULTADO COMIDO " + response.BaseData);
					if (!response.HasErrors)
					{
						string json = response.JSONString;
						var data = new GSData(GSJson.From(json));

						var actives = data.GetGSDataList("actives");

						// On failure the callback still receives the response, but with a null
						// array.
						var results = GetOnlineSinglePlayerEvents<T>(actives);

						if (_onComplete != null)
							_onComplete(response, results);
					}
					else
					{
						if (_onComplete != null)
							_onComplete(response, null);
					}
				});
		}
	}

	/// <summary>
	/// The tier enum is sent as its integer value. When offline, nothing is sent and the callback
	/// is not called.
	/// </summary>
	public void GetActiveEventOffer(OnlineOfferDefinition.TierCategory _tier, Action<LogEventResponse, OnlineOfferDefinition> _onComplete)
	{
		if (onlineActivated && GS.Available)
		{
			int offerTier = (int)_tier;

			new LogEventRequest_GET_EVENT_OFFER().Set_tier(offerTier).Send((response) =>
			{
				if (!response.HasErrors)
				{
					// CreateOfferObject builds the offer from the whole response; on error the
					// callback gets a null offer.
					var offer = CreateOfferObject(response);
					if (_onComplete != null)
						_onComplete(response, offer);
				}
				else
				{
					if (_onComplete != null)
						_onComplete(response, null);
				}
			});
		}
	}

	/// <summary>
	/// Fetches a server property by short code and deserializes its JSON into T.
	/// </summary>
	public void GetProperties<T>(string _propertyShortCode, Action<T, GetPropertyResponse> _onComplete) where T : new()
	{
		// Stays default(T), which is null for reference types, whenever the response has errors or
		// carries no property JSON.
		T propertyObject = default(T);


		if (onlineActivated && GS.Available)
		{
			new GetPropertyRequest().SetPropertyShortCode(_propertyShortCode).Send((_response) =>
			{
				if (!_response.HasErrors)
				{
					var data = _response.PropertyJson;

					if (data != null)
					{
						propertyObject = GFFSerializator<T>.Deserialize(data);
					}
				}

				// The callback runs whether or not the request succeeded, so callers must check
				// the response for errors themselves.
				if (_onComplete != null)
					_onComplete(propertyObject, _response);
			});
		}
		else
		{
			// Offline, the stored getPropertyErrorResponse is passed along with default(T).
			if (_onComplete != null)
				_onComplete(propertyObject, getPropertyErrorResponse);
		}
	}

	#region clanes y guerras de clanes

	/// <summary>
	/// Clan metadata travels as script data next to the team name. Note the callback's bool is an
	/// error flag: (teamId, false) on success and (null, true) on failure, the reverse of most
	/// methods here.
	/// </summary>
	public void CreateClan(string teamName, string description, string bannerBase64, bool isOpen, int minFame, string language, Action<string, bool> callback)
	{
		CreateTeamRequest myRequest = new CreateTeamRequest();

		GSRequestData scriptData = new GSRequestData();
		scriptData.Add("description", description);
		scriptData.Add("banner", bannerBase64);
		scriptData.Add("isOpen", isOpen);
		scriptData.Add("minFame", minFame);
		scriptData.Add("language", language);

		myRequest.SetTeamType("CLAN");
		myRequest.SetTeamName(teamName);
		myRequest.SetScriptData(scriptData);

		myRequest.Send((_response) =>
		{
			// Success needs both no errors and the response's Success flag.
			if (!_response.HasErrors && _response.Success)
			{
				callback(_response.TeamId, false);
			}
			else
			{
				callback(null, true);
			}
		});
	}

	/// <summary>
	/// On failure the callback gets false plus the errors serialized as JSON text.
	/// </summary>
	public void JoinClan(string teamId, Action<bool, string> _callback)
	{
		JoinTeamRequest joinRequest = new JoinTeamRequest();
		joinRequest.SetTeamId(teamId);
		joinRequest.SetTeamType("CLAN");

		joinRequest.Send((_response) =>
		{
			if (_response.HasErrors)
				_callback(false, _response.Errors.JSON);
			else
				_callback(true, null);
		});
	}

	/// <summary>
	/// The team id is sent both as the request field and again inside the script data.
	/// </summary>
	public void LeaveClan(string teamId, Action<bool> callback)
	{
		LeaveTeamRequest leaveRequest = new LeaveTeamRequest();
		leaveRequest.SetTeamId(teamId);
		leaveRequest.SetTeamType("CLAN");
		GSRequestData scriptData = new GSRequestData();
		scriptData.Add("teamId", teamId);
		leaveRequest.SetScriptData(scriptData);

		leaveRequest.Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	/// <summary>
	/// These clan calls invoke the callback without a null check, so a callback must always be
	/// supplied.
	/// </summary>
	public void KickPlayerFromClan(string teamId, string targetPlayerId, Action<bool> callback)
	{
		new LogEventRequest_KICK_FROM_CLAN().Set_teamID(teamId).Set_targetPlayerID(targetPlayerId).Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	public void SetClanRole(string teamId, string targetPlayerId, ClanRole roleEnum, Action<bool> callback)
	{
		// The role travels as the enum member's name, for example a ClanRole value named Leader is
		// sent as "Leader".
		new LogEventRequest_SET_CLAN_ROLE().Set_teamId(teamId).Set_targetPlayerId(targetPlayerId).Set_role(roleEnum.ToString()).Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	public void DropClan(string teamId, Action<bool> callback)
	{
		DropTeamRequest myRequest = new DropTeamRequest();
		myRequest.SetTeamId(teamId);
		myRequest.SetTeamType("CLAN");

		myRequest.Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	public void MigrateClanMaster(string teamId, string targetPlayerId, bool leaveClanOnSuccess, Action<bool> callback)
	{
		// leaveClanOnSuccess is sent as 1 or 0.
		new LogEventRequest_MIGRATE_CLAN_MASTER().Set_teamID(teamId).Set_targetPlayerID(targetPlayerId).Set_leaveClanOnSuccess(leaveClanOnSuccess ? 1 : 0).Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	/// <summary>
	/// All fields are sent together, with isOpen converted to 1 or 0; a failure also logs an error.
	/// </summary>
	public void ModifyClanData(string teamId, string teamName, string description, string bannerBase64, bool isOpen, int minFame, string language, Action<bool> callback)
	{
		new LogEventRequest_MODIFY_CLAN_DATA().Set_teamID(teamId)
			.Set_teamName(teamName).Set_teamDescription(description).Set_banner(bannerBase64)
			.Set_isOpen(isOpen ? 1 : 0).Set_minFame(minFame).Set_languageCode(language).Send((_response) =>
			{
				if (!_response.HasErrors)
				{
					callback(true);
				}
				else
				{
					callback(false);
					Debug.LogError("ClanData was not changed");
				}
			});
	}


	/// <summary>
	/// Loads the player's clan with member count, role and event logs newer than lastEventSeen.
	/// </summary>
	public void GetMyClan(long lastEventSeen, Action<Clan, bool> callback)
	{
		new LogEventRequest_GET_MY_TEAM().Set_lastEventSeen(lastEventSeen).Send((response) =>
		{
			// A custom event's answer is its script data. When "myTeam" is missing the player counts as
			// having no clan: the callback gets null, with success, as for a clan found.
			GSData data = response.ScriptData;
			if (data != null && data.ContainsKey("myTeam"))
			{
				GSData gsData = data.GetGSData("myTeam");
				var myClan = new Clan(gsData);

				myClan.memberCount = (int)data.GetNumber("memberCount");

				var _role = data.GetString("role");
				// The role string is parsed by enum member name and stored on the clan as its
				// integer value.
				ClanRole role = (ClanRole)System.Enum.Parse(typeof(ClanRole), _role);
				myClan.role = (int)role;

				//En este paquete si viene me han echado del clan, sino cuando me meto en el clan
				if (data.ContainsKey("kick"))
				{

					var kickParameter = data.GetString("kick");
					Debug.Log("ME HAN KICKAO " + kickParameter);
					// A kick value of "1" marks the clan as one the player was kicked from and
					// returns early with false, so logs are not read in that case.
					if (kickParameter == "1")
					{
						myClan.was_kicked = true;
						callback(myClan, false);
						return;
					}
					else
						myClan.was_kicked = false;
				}

				if (data.ContainsKey("logs"))
				{
					List<GSData> gsLogDataList = data.GetGSDataList("logs");
					List<EventLog> logs = new List<EventLog>();

					for (int i = 0; i < gsLogDataList.Count; i++)
					{
						GSData gsLog = gsLogDataList[i];
						var _log = gsLog.GetString("log");
						// Each log entry carries its text under "log" and its timestamp under
						// "ts".
						var eventDate = (long)gsLog.GetLong("ts");

						EventLog eventLog = new EventLog(_log, eventDate);

						logs.Add(eventLog);
					}


					myClan.clanEventLogs = logs;
				}


				// Reached with true when the player was not kicked, whether or not logs were
				// present.
				callback(myClan, true);
			}
			else
			{
				callback(null, true);
			}
		});
	}

	/// <summary>
	/// Pages through clans matching a name filter; pageSize and skip map to entry count and offset.
	/// </summary>
	public void FindClans(string nameFilter, int pageSize, int skip, bool includePrivate, Action<List<Clan>, bool> callback)
	{
		LogEventRequest_GET_CLAN_LIST myRequest = new LogEventRequest_GET_CLAN_LIST().Set_entryCount(pageSize).Set_offset(skip);

		// A null or empty filter is sent as the text "null".
		if (!string.IsNullOrEmpty(nameFilter))
			myRequest.Set_nameFilter(nameFilter);
		else
			myRequest.Set_nameFilter("null");

		myRequest.Send((response) =>
			{
				if (!response.HasErrors)
				{
					List<Clan> clanList = new List<Clan>();

					// A missing "list" gives an empty list, still reported as success.
					List<GSData> gsClanList = response.ScriptData.GetGSDataList("list") ?? new List<GSData>();

					foreach (GSData gsClan in gsClanList)
					{
						clanList.Add(new Clan(gsClan));
					}

					callback(clanList, true);
				}
				else
				{
					callback(new List<Clan>(), false);
				}
			});
	}

	/// <summary>
	/// Returns the single found team wrapped in a list so it matches the FindClans callback shape.
	/// </summary>
	public void FindClanById(string _teamId, Action<List<Clan>, bool> callback)
	{
		GetTeamRequest myRequest = new GetTeamRequest();
		myRequest.SetTeamId(_teamId);
		myRequest.SetTeamType("CLAN");
		myRequest.Send((_response) =>
		{
			if (!_response.HasErrors && _response.Success)
			{
				List<Clan> clanList = new List<Clan>();

				GSData gsClan = _response.Data;

				clanList.Add(new Clan(gsClan));

				callback(clanList, true);
			}
			else
			{
				callback(new List<Clan>(), false);
			}
		});
	}

	/// <summary>
	/// The callback receives the clans, the player's clan position, and a success flag. The
	/// optional shortCode overrides the request's leaderboard when given.
	/// </summary>
	public void GetClanLeaderboard(string teamId, int pageSize, Action<List<Clan>, int, bool> callback, string shortCode = null)
	{
		LeaderboardDataRequest_CLAN_RANKING myRequest = new LeaderboardDataRequest_CLAN_RANKING();
		myRequest.SetEntryCount(pageSize);
		if (shortCode != null)
			myRequest.SetLeaderboardShortCode(shortCode);

		GSRequestData scriptData = new GSRequestData();
		scriptData.Add("teamId", teamId);
		myRequest.SetScriptData(scriptData);

		myRequest.Send((_response) =>
		{
			if (!_response.HasErrors)
			{
				List<Clan> clanList = new List<Clan>();

				// A "first" entry, when present, is placed ahead of the ranked "data" entries in
				// the result list.
				GSData firstGSClan = _response.BaseData.GetGSData("first");

				if (firstGSClan != null)
				{
					var firstClan = new Clan(firstGSClan);
					clanList.Add(firstClan);
				}

				List<GSData> gsClanList = _response.BaseData.GetGSDataList("data");

				foreach (GSData gsClan in gsClanList)
				{
					var clan = new Clan(gsClan);
					clanList.Add(clan);
				}

				// On error, or with no position in the answer, the position is -1.
				var position = (int)(_response.BaseData.GetNumber("position") ?? -1);
				callback(clanList, position, true);
			}
			else
			{
				callback(new List<Clan>(), -1, false);
			}
		});
	}

	/// <summary>
	/// Same flow as GetClanLeaderboard, but it uses the quarantine ranking request and takes no
	/// short-code override.
	/// </summary>
	public void GetClanLeaderboardQuarantine(string teamId, int pageSize, Action<List<Clan>, int, bool> callback)
	{
		LeaderboardDataRequest_CLAN_RANKING_QUARANTINE myRequest = new LeaderboardDataRequest_CLAN_RANKING_QUARANTINE();
		myRequest.SetEntryCount(pageSize);

		GSRequestData scriptData = new GSRequestData();
		scriptData.Add("teamId", teamId);
		myRequest.SetScriptData(scriptData);

		myRequest.Send((_response) =>
		{
			if (!_response.HasErrors)
			{
				List<Clan> clanList = new List<Clan>();

				GSData firstGSClan = _response.BaseData.GetGSData("first");

				if (firstGSClan != null)
				{
					var firstClan = new Clan(firstGSClan);
					clanList.Add(firstClan);
				}

				List<GSData> gsClanList = _response.BaseData.GetGSDataList("data");

				foreach (GSData gsClan in gsClanList)
				{
					var clan = new Clan(gsClan);
					clanList.Add(clan);
				}

				var position = (int)(_response.BaseData.GetNumber("position") ?? -1);
				callback(clanList, position, true);
			}
			else
			{
				callback(new List<Clan>(), -1, false);
			}
		});
	}

	// Team Chat Clans
	public void SendClanChat(string teamId, string message, Action<bool> callback)
	{
		// Posts a chat message to the clan's team chat; the result arrives to others through
		// TeamChatListener.
		SendTeamChatMessageRequest myRequest = new SendTeamChatMessageRequest();

		myRequest.SetTeamId(teamId);
		myRequest.SetTeamType("CLAN");
		myRequest.SetMessage(message);

		myRequest.Send((_response) =>
		{
			if (!_response.HasErrors)
			{
				callback(true);
			}
			else
			{
				callback(false);
			}
		});
	}

	/// <summary>
	/// Deletion outcome is reported as a bool; other members learn of it through
	/// ChatDeletedListener.
	/// </summary>
	public void DeleteClanChat(string teamId, string messageId, Action<bool> callback)
	{
		LogEventRequest_CLAN_CHAT_DELETE_MESSAGE myRequest = new LogEventRequest_CLAN_CHAT_DELETE_MESSAGE();
		myRequest.Set_teamId(teamId);
		myRequest.Set_messageId(messageId);
		myRequest.Send((_response) =>
		{
			callback(!_response.HasErrors);
		});
	}

	/// <summary>
	/// Reads up to pageSize recent clan chat messages.
	/// </summary>
	public void GetClanChat(string teamId, int pageSize, Action<List<ClanMessage>, bool> callback)
	{
		ListTeamChatRequest myRequest = new ListTeamChatRequest();
		myRequest.SetTeamId(teamId);
		myRequest.SetTeamType("CLAN");
		myRequest.SetEntryCount(pageSize);

		myRequest.Send((_response) =>
		{
			// The list is created before the error check so the callback always receives a list,
			// empty on failure.
			List<ClanMessage> clanChatList = new List<ClanMessage>();

			if (!_response.HasErrors)
			{
				List<GSData> gsClanChatList = _response.BaseData.GetGSDataList("teamChatMessages");

				foreach (GSData gsClanChat in gsClanChatList)
				{
					ClanMessage clanChatMessage = new ClanMessage(gsClanChat.GetString("who"), gsClanChat.GetString("message"), gsClanChat.GetString("fromId"), gsClanChat.GetString("chatMessageId"));
					// The numeric "id" field is cast to int and stored separately from the chat
					// message id.
					clanChatMessage.sql_id = (int)gsClanChat.GetNumber("id");
					clanChatList.Add(clanChatMessage);
				}
			}

			callback(clanChatList, !_response.HasErrors);
		});


	}

	/// <summary>
	/// Only chat from teams of type "CLAN" reaches clanChatCallback; messages of any other team
	/// type are ignored.
	/// </summary>
	public void TeamChatListener(GameSparks.Api.Messages.TeamChatMessage gsMessage)
	{
		switch (gsMessage.TeamType)
		{
			case "CLAN":
				if (clanChatCallback != null)
				{
					clanChatCallback(new ClanMessage(gsMessage.Who, gsMessage.Message, gsMessage.FromId, gsMessage.ChatMessageId));
				}
				break;
		}
	}

	public void ChatDeletedListener(ScriptMessage_CHAT_DELETED gsMessage)
	{
		if (clanChatCallback != null)
		{
			// A deletion is delivered as a system ClanMessage with null sender fields whose text
			// encodes the id; messageId "abc" becomes "#SYSTEM#CHAT_DELETED#abc", so chat
			// listeners must recognize that prefix.
			clanChatCallback(new ClanMessage(null, "#SYSTEM#CHAT_DELETED" + "#" + gsMessage.Data.GetString("messageId"), null, null));
		}
	}

	/// <summary>
	/// Adds or removes listeners on the shared clan chat delegate used by both chat listeners.
	/// </summary>
	public void AddClanChatCallback(Action<ClanMessage> callback)
	{
		clanChatCallback += callback;
	}

	public void RemoveClanChatCallback(Action<ClanMessage> callback)
	{
		clanChatCallback -= callback;
	}

	/// <summary>
	/// Manages the parameterless unseen-chat delegate in the same way.
	/// </summary>
	public void AddUnseenClanChatCallback(Action callback)
	{
		unseenChatCallback += callback;
	}

	public void RemoveUnseenClanChatCallback(Action callback)
	{
		unseenChatCallback -= callback;
	}

	/// <summary>
	/// Accepting a request reports errors as JSON text to the callback; the callback is optional.
	/// </summary>
	public void JoinRequestAccepted(string teamId, string targetPlayerId, string messageId, string additional, Action<bool, string> callback)
	{
		if (string.IsNullOrEmpty(additional))
			additional = "null";

		new LogEventRequest_JOIN_REQUEST_ACCEPTED().Set_teamId(teamId).Set_targetPlayerId(targetPlayerId).Set_messageId(messageId).Set_additional(additional).Send((_response) =>
		{
			if (_response.HasErrors)
			{
				if (callback != null)
					callback(false, _response.Errors.JSON);
			}
			else
			{
				if (callback != null)
					callback(true, null);
			}
		});
	}

	/// <summary>
	/// Rejection reports only a bool, and the callback is optional.
	/// </summary>
	public void JoinRequestRejected(string teamId, string targetPlayerId, string messageId, string additional, Action<bool> callback)
	{
		if (string.IsNullOrEmpty(additional))
			additional = "null";

		new LogEventRequest_JOIN_REQUEST_REJECTED().Set_teamId(teamId).Set_targetPlayerId(targetPlayerId).Set_messageId(messageId).Set_additional(additional).Send((_response) =>
		{
			if (callback != null)
				callback(!_response.HasErrors);
		});
	}

	#endregion
}
