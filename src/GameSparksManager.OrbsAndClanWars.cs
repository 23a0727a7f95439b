using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using GameSparks;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks.RT;
using Newtonsoft.Json.Linq;

public partial class GameSparksManager : MonoBehaviour 
{
	public void RequestOrbs(string teamId, string customMessage, int totalRequested, int cooldownMins, Action<bool, string> callback)
	{
		// An empty or null message is replaced by the literal text "null", so the customMessage
		// attribute is always sent with a value.
		if (string.IsNullOrEmpty(customMessage))
			customMessage = "null";
		
		new LogEventRequest_REQUEST_ORBS()
			.Set_teamId(teamId)
			.Set_customMessage(customMessage)
			.Set_totalRequested(totalRequested)
			.Set_cooldown(cooldownMins)
								   .Send(response =>
		{
			if (response.HasErrors)
				Debug.LogError("ERROR " + response.Errors.JSON);
			else
				Debug.LogError(response.JSONString);
			
			if (callback != null) 
				callback(!response.HasErrors, response.JSONString);
		});
	}

	public void GetMyOrbDonations(string teamId, string targetPlayerId, Action<int, bool> callback)
	{
		new LogEventRequest_GET_MY_ORB_DONATIONS ()
			.Set_teamId(teamId)
			.Set_targetPlayerId(targetPlayerId)
								   .Send(response =>
		                              {
			int numDonations = 0;
			
			if (!response.HasErrors && response.ScriptData != null)
			{
				var data = response.ScriptData.GetGSData("data");
				// GetInt returns a nullable, and Value throws if numDonations is absent.
				numDonations = data.GetInt("numDonations").Value;
			}
			else
			{
				Debug.LogError("ERROR " + response.Errors.JSON);
			}
			
			if (callback != null)
				callback(numDonations, !response.HasErrors);
		});
	}

	public void DonateOrbs(string teamId, string targetPlayerId, string messageId, OrbManager.OrbColor orbColor, int orbsDonated, int maxDonations, Action<int, bool> callback)
	{
		new LogEventRequest_DONATE_ORBS ()
			.Set_teamId(teamId)
			.Set_targetPlayerId(targetPlayerId)
			.Set_messageId(messageId)
			.Set_orbColor(orbColor.ToString())
			.Set_orbsDonated(orbsDonated)
			.Set_maxDonations(maxDonations)
				.Send(response =>
		{
			int numDonations = 0;

			if (!response.HasErrors && response.ScriptData != null)
			{
				var data = response.ScriptData.GetGSData("data");
				// As above, a missing numDonations makes Value throw inside the response handler.
				numDonations = data.GetInt("numDonations").Value;
			}
			else
			{
				Debug.LogError("ERROR " + response.Errors.JSON);
			}

			if (callback != null)
				callback(numDonations, !response.HasErrors);
		});
	}

	public void DeleteOrbRequest(string teamId, string messageId, Action<bool> callback)
	{
		// Outside debug builds with the developer menu off, nothing is sent and the callback is
		// never called.
		if (Debug.isDebugBuild || DeveloperMenu.DeveloperMenuEnabled)
		{
			new LogEventRequest_DELETE_ORB_REQUEST ()
				.Set_teamId(teamId)
				.Set_messageId(messageId)
				.Send(response =>
				{
					if (response.HasErrors)
						Debug.LogError("ERROR " + response.Errors.JSON);

					if (callback != null)
						callback(response.HasErrors);
				});
		}
	}

	public void ResetMyOrbRequests(Action<bool> callback)
	{
		new LogEventRequest_RESET_MY_ORB_REQUESTS ()
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});

	}

	public void RecievedOrbsListener(ScriptMessage_ORBS_DONATED gsMessage)
	{
		// A donation message with no listeners registered is dropped.
		if (recievedOrbsCallback != null)
			recievedOrbsCallback(new OrbDonation(gsMessage.MessageId, gsMessage.OrbColor, gsMessage.OrbsDonated, gsMessage.TotalOrbs));
	}

	public void AddRecievedOrbsCallback(Action<OrbDonation> callback)
	{
		// Listeners are multicast, so adding the same delegate twice makes it fire twice. Removing
		// one that was never added leaves the list unchanged.
		recievedOrbsCallback = (Action<OrbDonation>)Delegate.Combine(recievedOrbsCallback, callback);
	}

	public void RemoveRecievedOrbsCallback(Action<OrbDonation> callback)
	{
		recievedOrbsCallback = (Action<OrbDonation>)Delegate.Remove(recievedOrbsCallback, callback);
	}

	public void UpdateChatLastSeenDate(Action<bool> callback)
	{
		new LogEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN ()
			.Send(response =>
			      {
						if (response.HasErrors)
							Debug.LogError("ERROR " + response.Errors.JSON);

						if (callback != null)
							callback(response.HasErrors);
					});
	}

	public void ClanWarsFindAMatch(string teamId, int maxPowerDelta, Action<bool, bool, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_FIND_A_MATCH ()
			.Set_matchmakingPower(0L)
			.Set_maxPowerDelta(maxPowerDelta)
			.Set_numberToFind(1L)
			.Set_teamId(teamId)
			.Send(response =>
			{
				var matched = false;
				var noMatchFound = false;
				var missingArenas = false;

				if (response.HasErrors)
				{
					Debug.LogError("ERROR " + response.Errors.JSON);
				}
				else
				{
					var foundTargets = response.ScriptData.GetString("foundTargets");
					var foundMatchArray = foundTargets.Split(',');
					// Splitting an empty string gives one empty element, so an empty foundTargets
					// means no match. Any non-empty first entry, such as "abc,def", counts as
					// matched.
					if (!string.IsNullOrEmpty(foundMatchArray[0]))
						matched = true;

					noMatchFound = response.JSONBody.ContainsKey("NO_TEAM_FOUND");

					// The war cannot start when the server's script data carries data.reason
					// "MISSING_ARENAS". The third callback flag reports this so the caller can set
					// up arenas instead of retrying.
					missingArenas = response.JSONBody.ContainsKey(GSCheckLogEventSetup.logEventScriptData) &&
						(string)(((response.JSONBody[GSCheckLogEventSetup.logEventScriptData] as JObject)?["data"] as JObject)?["reason"]) == "MISSING_ARENAS";
				}
				
				if (callback != null)
					callback(response.HasErrors, matched || noMatchFound, missingArenas);
			});
	}
	
	public void ClanWarsMatchmakeById(string teamId, string targetTeamId, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS()
			.Set_teamId1(teamId)
			.Set_teamId2(targetTeamId)
            .Set_tier(-1L)
            .Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
			});
	}

	public void ClanWarsCancelMatchmaking(string teamId, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_CANCEL_MATCHMAKING()
			.Set_teamId(teamId)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
			});	
	}

	public void ClanWarsGetDetails(string teamId, long lastEventSeen, Action<ClanWarDetails, bool, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_GET_DETAILS()
			.Set_teamId(teamId)
			.Set_lastEventSeen(lastEventSeen)
			// Kept out of the build: another program's reading (ClanWarDetails from GSData or a reason string; changed/hasErrors flags); the game reads it as ClanWarEndGame does.
#if CLAN_WARS_GSDATA_MODEL
			.Send(response =>
			{
				ClanWarDetails details = null;
				var changed = false;
				var hasErrors = false;
				
				if (!response.HasErrors && response.ScriptData != null)
				{
					var detailsData = response.ScriptData.GetGSData("details");
					
					details = new ClanWarDetails(response.ScriptData);
					
					// changed stays false when the "details" object is absent, even though details
					// is still built from the whole script data.
					if (detailsData != null)
						changed = detailsData.GetBoolean("hasChanged").Value;
				}
				else
				{
					JObject data = null;
					// On an error, the script data is still inspected for a MISSING_ARENAS reason.
					// In that case details is built from the reason string and hasErrors stays
					// false, so callers can tell a missing setup from a failed call.
					if (response.JSONBody.ContainsKey(GSCheckLogEventSetup.logEventScriptData) && response.JSONBody[GSCheckLogEventSetup.logEventScriptData] is JObject)
					{
						data = response.JSONBody[GSCheckLogEventSetup.logEventScriptData] as JObject;
					}
					
					if (data != null && data.ContainsKey("data") && data["data"] is JObject)
					{
						var dataDict = ((JObject)data["data"]).ToObject<Dictionary<string, object>>();
						if (dataDict.ContainsKey("reason") && dataDict["reason"] is string)
						{
							var reason = dataDict["reason"] as string;
							if(reason == "MISSING_ARENAS")
								details = "MISSING_ARENAS";
						}
					}
					else
					{
						// Only an error without a readable script-data "data" dictionary is
						// reported as hasErrors. A "data" dictionary with some other reason gives
						// null details and hasErrors false.
						hasErrors = true;
						Debug.LogError("ERROR " + response.Errors.JSON);
					}
				}
				
				if (callback != null)
					callback(details, changed, hasErrors);
			});
#else
			.Send(response => ReadClanWarDetails(response, callback));
#endif
	}
	
	public void ClanWarsGetArenaDetails(string teamId, int arenaIndex, long lastEventSeen, Action<ClanWarDetails.WarArenaData, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_GET_ARENA_DETAILS()
			.Set_teamId(teamId)
			.Set_arenaIndex(arenaIndex)
			.Set_lastEventSeen(lastEventSeen)
			// Kept out of the build: another program's reading (WarArenaData from GSData; a hasErrors flag); the game reads it as UpgradeClanWarArena does.
#if CLAN_WARS_GSDATA_MODEL
			.Send(response =>
			{
				ClanWarDetails.WarArenaData arenaData = null;
				var hasErrors = false;
				
				if (!response.HasErrors && response.ScriptData != null)
				{
					var data = response.ScriptData.GetGSData("data");
					arenaData = new ClanWarDetails.WarArenaData(data);
				}
				else
				{
					hasErrors = true;
					Debug.LogError("ERROR " + response.Errors.JSON);
				}
				
				if (callback != null)
					callback(arenaData, hasErrors);
			});
#else
			.Send(response => ReadClanWarArena(response, callback));
#endif
	}
	
	public void ClanWarsGetParticipationDetails(string teamId, long lastEventSeen, Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS()
			.Set_teamId(teamId)
			.Set_lastEventSeen(lastEventSeen)
			// Kept out of the build: another program's reading (WarAttackerEntry from a dictionary; a hasErrors flag); the game reads it as ClanWarGetAttackers does.
#if CLAN_WARS_GSDATA_MODEL
			.Send(response =>
			{
				List<ClanWarDetails.WarAttackerEntry> attackers = null;
				long topAttackerHeat = 0;
				var hasErrors = false;
				
				if (!response.HasErrors && response.ScriptData != null)
				{
					var data = response.ScriptData.GetGSData("data");
					topAttackerHeat = data.GetLong("topAttackerHeat").Value;
					var attackerArray = data.GetGSDataList("attackers");
					attackers = new List<ClanWarDetails.WarAttackerEntry>();
					if (attackerArray != null)
					{
						foreach (var attackerData in attackerArray)
						{
							attackers.Add(new ClanWarDetails.WarAttackerEntry(attackerData as Dictionary<string, object>)); 
						}
					}
				}
				else
				{
					hasErrors = true;
					Debug.LogError("ERROR " + response.Errors.JSON);
				}
				
				if (callback != null)
					callback(attackers, topAttackerHeat, hasErrors);
			});
#else
			.Send(response => ReadClanWarAttackers(response, callback));
#endif
	}
	
	public void ClanWarsGetMatchHistory(string teamId, int entryCount, int offset, Action<List<ClanWarHistory>, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY()
			.Set_teamId(teamId)
			.Set_entryCount(entryCount)
			.Set_offset(offset)
			.Set_compact(1L)
			.Send(response =>
			{
				List<ClanWarHistory> clanWarHistories = null;
				var hasErrors = false;
				
				if (!response.HasErrors && response.ScriptData != null)
				{
					var dataList = response.ScriptData.GetGSDataList("data");
					
					clanWarHistories = new List<ClanWarHistory>();
					// Kept out of the build: another program's war record (four-argument ClanWarHistory of ClanWarTeamDetails, BarracksScore); the game's ClanWarHistory holds teams and attackers.
#if !CLAN_WARS_GSDATA_MODEL
					if (dataList != null)
						clanWarHistories = dataList.ConvertAll(ReadClanWarHistory);
#else
					
					if (dataList != null)
					{
						// Only the first element of the data list is read. Each value in that
						// dictionary is one war record, and its key is not used.
						var data = dataList.FirstOrDefault() as Dictionary<string, object>;
						
						if (data != null)
						{
							foreach (var war in data)
							{
								var clanWar = war.Value as Dictionary<string, object>;
								
								long owner1Hash = 0L;
								long owner2Hash = 0L;
								long owner3Hash = 0L;
								long owner1Power = 0L;
								long owner2Power = 0L;
								long owner3Power = 0L;
								// -1 marks a hash that was not present. Clans 2 and 3 are always
								// built with a roster hash of -1, because only clan1RosterHash is
								// read.
								long clan1RosterHash = -1L;
								long owner1BarracksHash = -1L;
								long owner2BarracksHash = -1L;
								long owner3BarracksHash = -1L;
								// Details default to 0, which leaves the raw value in place below.
								// Scores default to -1, which becomes uint.MaxValue (4294967295)
								// when cast to uint.
								long owner1BarracksArena0Details = 0L;
								long owner1BarracksArena0Score = -1L;
								long owner1BarracksArena1Details = 0L;
								long owner1BarracksArena1Score = -1L;
								long owner1BarracksArena2Details = 0L;
								long owner1BarracksArena2Score = -1L;
								long owner2BarracksArena0Details = 0L;
								long owner2BarracksArena0Score = -1L;
								long owner2BarracksArena1Details = 0L;
								long owner2BarracksArena1Score = -1L;
								long owner2BarracksArena2Details = 0L;
								long owner2BarracksArena2Score = -1L;
								long owner3BarracksArena0Details = 0L;
								long owner3BarracksArena0Score = -1L;
								long owner3BarracksArena1Details = 0L;
								long owner3BarracksArena1Score = -1L;
								long owner3BarracksArena2Details = 0L;
								long owner3BarracksArena2Score = -1L;
								
								if(clanWar.ContainsKey("owner1Hash"))
									owner1Hash = (long)clanWar["owner1Hash"];

								if(clanWar.ContainsKey("owner2Hash"))
									owner2Hash = (long)clanWar["owner2Hash"];

								if(clanWar.ContainsKey("owner3Hash"))
									owner3Hash = (long)clanWar["owner3Hash"];

								if(clanWar.ContainsKey("owner1Power"))
									owner1Power = (long)clanWar["owner1Power"];

								if(clanWar.ContainsKey("owner2Power"))
									owner2Power = (long)clanWar["owner2Power"];

								if(clanWar.ContainsKey("owner3Power"))
									owner3Power = (long)clanWar["owner3Power"];

								if(clanWar.ContainsKey("clan1RosterHash"))
									clan1RosterHash = (long)clanWar["clan1RosterHash"];

								if(clanWar.ContainsKey("owner1BarracksHash"))
									owner1BarracksHash = (long)clanWar["owner1BarracksHash"];

								//owner 1
								if(clanWar.ContainsKey("owner1BarracksArena0Details"))
									owner1BarracksArena0Details = (long)clanWar["owner1BarracksArena0Details"];

								if(clanWar.ContainsKey("owner1BarracksArena0Score"))
									owner1BarracksArena0Score = (long)clanWar["owner1BarracksArena0Score"];

								if(clanWar.ContainsKey("owner1BarracksArena1Details"))
									owner1BarracksArena1Details = (long)clanWar["owner1BarracksArena1Details"];

								if(clanWar.ContainsKey("owner1BarracksArena1Score"))
									owner1BarracksArena1Score = (long)clanWar["owner1BarracksArena1Score"];

								if(clanWar.ContainsKey("owner1BarracksArena2Details"))
									owner1BarracksArena2Details = (long)clanWar["owner1BarracksArena2Details"];

								if(clanWar.ContainsKey("owner1BarracksArena2Score"))
									owner1BarracksArena2Score = (long)clanWar["owner1BarracksArena2Score"];

								//owner 2
								if(clanWar.ContainsKey("owner2BarracksArena0Details"))
									owner2BarracksArena0Details = (long)clanWar["owner2BarracksArena0Details"];

								if(clanWar.ContainsKey("owner2BarracksArena0Score"))
									owner2BarracksArena0Score = (long)clanWar["owner2BarracksArena0Score"];

								if(clanWar.ContainsKey("owner2BarracksArena1Details"))
									owner2BarracksArena1Details = (long)clanWar["owner2BarracksArena1Details"];

								if(clanWar.ContainsKey("owner2BarracksArena1Score"))
									owner2BarracksArena1Score = (long)clanWar["owner2BarracksArena1Score"];

								if(clanWar.ContainsKey("owner2BarracksArena2Details"))
									owner2BarracksArena2Details = (long)clanWar["owner2BarracksArena2Details"];

								if(clanWar.ContainsKey("owner2BarracksArena2Score"))
									owner2BarracksArena2Score = (long)clanWar["owner2BarracksArena2Score"];

								//owner 3
								if(clanWar.ContainsKey("owner3BarracksArena0Details"))
									owner3BarracksArena0Details = (long)clanWar["owner3BarracksArena0Details"];

								if(clanWar.ContainsKey("owner3BarracksArena0Score"))
									owner3BarracksArena0Score = (long)clanWar["owner3BarracksArena0Score"];

								if(clanWar.ContainsKey("owner3BarracksArena1Details"))
									owner3BarracksArena1Details = (long)clanWar["owner3BarracksArena1Details"];

								if(clanWar.ContainsKey("owner3BarracksArena1Score"))
									owner3BarracksArena1Score = (long)clanWar["owner3BarracksArena1Score"];

								if(clanWar.ContainsKey("owner3BarracksArena2Details"))
									owner3BarracksArena2Details = (long)clanWar["owner3BarracksArena2Details"];

								if(clanWar.ContainsKey("owner3BarracksArena2Score"))
									owner3BarracksArena2Score = (long)clanWar["owner3BarracksArena2Score"];


								//convert uint as long back to uint
								uint owner1BarracksDetails = (uint)owner1BarracksArena0Details;
								uint owner2BarracksDetails = (uint)owner2BarracksArena0Details;
								uint owner3BarracksDetails = (uint)owner3BarracksArena0Details;

								// A non-zero arena 0 details value means the three arena scores
								// are folded into one value by BarracksScore. Otherwise the arena
								// 0 details value is passed through as a uint.
								if (owner1BarracksArena0Details > 0) //convert to score
									owner1BarracksDetails = ClanWarDetails.BarracksScore(0u, uint.MaxValue, (uint)owner1BarracksArena0Score, (uint)owner1BarracksArena1Score, (uint)owner1BarracksArena2Score);

								if (owner2BarracksArena0Details > 0) //convert to score
									owner2BarracksDetails = ClanWarDetails.BarracksScore(0u, uint.MaxValue, (uint)owner2BarracksArena0Score, (uint)owner2BarracksArena1Score, (uint)owner2BarracksArena2Score);

								if (owner3BarracksArena0Details > 0) //convert to score
									owner3BarracksDetails = ClanWarDetails.BarracksScore(0u, uint.MaxValue, (uint)owner3BarracksArena0Score, (uint)owner3BarracksArena1Score, (uint)owner3BarracksArena2Score);


								// The name, record, badge and endTime keys are cast directly. If
								// any of them is missing, indexing the dictionary throws and the
								// rest of the history is lost. Only the hash, power and barracks
								// keys are optional.
								clanWarHistories.Add(new ClanWarHistory(new ClanWarTeamDetails((string)clanWar["owner1"], (string)clanWar["clan1Name"], (string)clanWar["clan1Motto"],
																	(int)clanWar["clan1Wins"], (int)clanWar["clan1Losses"], (int)clanWar["clan1Draws"], (int)clanWar["clan1Treasury"],
																	(string)clanWar["badge1"], (string)clanWar["clan1FameName"], owner1Power, owner1Hash, clan1RosterHash, owner1BarracksHash, owner1BarracksDetails),
																new ClanWarTeamDetails((string)clanWar["owner2"], (string)clanWar["clan2Name"], (string)clanWar["clan2Motto"],
																	(int)clanWar["clan2Wins"], (int)clanWar["clan2Losses"], (int)clanWar["clan2Draws"], (int)clanWar["clan2Treasury"],
																	(string)clanWar["badge2"], (string)clanWar["clan2FameName"], owner2Power, owner2Hash, -1L, owner2BarracksHash, owner2BarracksDetails),
																new ClanWarTeamDetails((string)clanWar["owner3"], (string)clanWar["clan3Name"], (string)clanWar["clan3Motto"],
																	(int)clanWar["clan3Wins"], (int)clanWar["clan3Losses"], (int)clanWar["clan3Draws"], (int)clanWar["clan3Treasury"],
																	(string)clanWar["badge3"], (string)clanWar["clan3FameName"], owner3Power, owner3Hash, -1L, owner3BarracksHash, owner3BarracksDetails),
																(long)clanWar["endTime"]));
							}
						}
					}
#endif
				}
				else
				{
					hasErrors = true;
					Debug.LogError("ERROR " + response.Errors.JSON);
				}
				
				if (callback != null)
					callback(clanWarHistories, !hasErrors);
			});
	}
	
	public void ClanWarsAttackStarted(string teamId, int arenaIndex, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_ATTACK_STARTED()
			.Set_teamId(teamId)
			.Set_arenaIndex(arenaIndex)
			.Send(response =>
			{				
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
			});
	}
	
	public void ClanWarsPostAttackResult(string teamId, int points, int arenaIndex, int reward1, int reward2, int reward3, Action<int, DateTime, bool, bool> callback)
	{
		// The season check runs first. The attack result is only sent from inside its callback, so
		// hasEnded is known when the response is handled.
		CheckSeasonEnd(hasEnded =>
		{
			new LogEventRequest_CLAN_WARS_POST_ATTACK_RESULT()
				.Set_teamId(teamId)
				.Set_points(points)
				.Set_arenaIndex(arenaIndex)
				.Set_reward1(reward1)
				.Set_reward2(reward2)
				.Set_reward3(reward3)
				.Send(response =>
				{
				// These defaults are returned when the request fails or the data is absent: three
				// attacks used and a season end of now.
				var attacksUsed = 3;
				var seasonEnd = DateTime.UtcNow;
				var error = response.HasErrors;

				if (!error)
				{
					if (response.ScriptData != null)
					{
						var data = response.ScriptData.GetGSData("data");
						if (data != null)
						{
							var attacksRemaining = data.GetInt("attacksRemaining");
							// this is a little messy for when attacksRemaining is 0 because it has more than 16 digits, which can't be represented as an 'int' properly.
							// the scenario for 0 is pretty lame anyway...
							attacksUsed = 3 - int.Parse(attacksRemaining.ToString().Substring(0, 1));

							var seasonEndData = data.GetLong("seasonEnd");
							// there is a crazy in this at the moment where a possibly large number is sent back from the server from somewhere. It results in a >16 digit
							// value, which means it can't be represented as any current primitive types. string.substring is used to get the first 16 digits, though
							// the value in the server is correct
							if (hasEnded)
								seasonEnd = DateTime.UtcNow;
							else
								seasonEnd = EpochToDateTime(Convert.ToInt64(seasonEndData.ToString().Substring(0, 16))); // string substring extravaganza
						}
					}
				}
				else
				{
					Debug.LogError("ERROR " + response.Errors.JSON);
				}

				if (callback != null)
					callback(attacksUsed, seasonEnd, error, hasEnded);
			});
		});
	}
	
	public void ClanWarsSetupMatch(string teamId, int compatVersion, int tier, int deadZone, int clamp, List<ClanWarArenaConfig> arenas, Action<bool> callback)
	{
        var arenaData = new Dictionary<string, object>();
        if (arenas != null)
        {
            for (var i = 0; i < arenas.Count; i++)
            {
                var gsData = new GSData(arenas[i].ConvertToDictionary());
                var arenaIndexString = arenas[i].arenaIndex.ToString();
                // A negative arenaIndex falls back to the arena's position in the list. For
                // example, indices -1 and -1 become keys "0" and "1".
                if (arenas[i].arenaIndex < 0)
                {
                    arenaIndexString = i.ToString();
                }
                // When two arenas share a key, only the first is sent. For example, index 1 at
                // position 0 followed by -1 at position 1 both map to "1", so the second is
                // dropped.
                if (!arenaData.ContainsKey(arenaIndexString))
                    arenaData.Add(arenaIndexString, gsData);
            }
        }

        // A null arenas list still sends an empty arenas object.
        GSData sendData = new GSData(arenaData);

		new LogEventRequest_CLAN_WARS_SETUP_ARENAS()
			.Set_teamId(teamId)
			.Set_compatVersion(compatVersion)
			.Set_tier(tier)
			.Set_deadZone(deadZone)
			.Set_maxScorePerArena(clamp)
			.Set_arenas(sendData)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});
	}
	
	public void ClanWarsFindEnemyPlayers(string teamId, int playerPower, int maxPowerDelta, Action<List<ClanWarDetails.WarPlayer>, bool> callback)
	{
		new LogEventRequest_CLAN_WARS_FIND_PLAYERS()
			.Set_teamId(teamId)
			.Set_playerPower(playerPower)
			.Set_maxPowerDelta(maxPowerDelta)
			.Send(response =>
			{
				List<ClanWarDetails.WarPlayer> players = null;
				var hasErrors = false;
				
				if (!response.HasErrors && response.ScriptData != null)
				{
					var data = response.ScriptData.GetGSData("data");
					var playerArray = data.GetGSDataList("players");

					players = new List<ClanWarDetails.WarPlayer>();
					if (playerArray != null)
					{
						foreach (var playerData in playerArray)
						{
							players.Add(new ClanWarDetails.WarPlayer { id = playerData.GetString("id"), playerPower = playerData.GetInt("playerPower") ?? 0 }); 
						}
					}
				}
				else
				{
					hasErrors = true;
					Debug.LogError("ERROR " + response.Errors.JSON);
				}
				
				if (callback != null)
					callback(players, !hasErrors);
			});
	}
	
	public void ClanWarsGiveOrder(string teamId, int orderType, int targetIndex, string extraData, Action<bool> callback)
	{
		// As with orb requests, an empty extraData is sent as the text "null" so the attribute is
		// always present.
		if (string.IsNullOrEmpty(extraData))
			extraData = "null";
		
		new LogEventRequest()
			.SetEventKey("CLAN_WARS_GIVE_ORDER")
			.SetEventAttribute("teamId", teamId)
			.SetEventAttribute("orderType", orderType)
			.SetEventAttribute("targetIndex", targetIndex)
			.SetEventAttribute("extraData", extraData)
			.Send(response =>
				{
					if (response.HasErrors)
						Debug.LogError("ERROR " + response.Errors.JSON);
					
					if (callback != null)
					callback(response.HasErrors);
				});
	}
	
	public void ClanWarsEndClanWar(string ownerTeamId, bool force, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_END_CLAN_WAR()
			.Set_ownerTeamId(ownerTeamId)
			.Set_force(force ? 1 : 0)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
			});
	}

	public void ClanWarsHeartbeat(string ownerTeamId, bool force, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_HEARTBEAT()
			.Set_ownerTeamId(ownerTeamId)
			.Set_force(force ? 1 : 0)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
			});	
	}

	public void ClanWarsSkipPreview(string teamId, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_SKIP_PREVIEW()
			.Set_teamId(teamId)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});	
	}

	public void ClanWarsSkipWar(string teamId, Action<bool> callback)
	{
		new LogEventRequest_CLAN_WARS_SKIP_WAR()
			.Set_teamId(teamId)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});		
	}

	public void DebugSetFameAndPower(int fame, int playerPower, Action<bool> callback)
	{
		new LogEventRequest()
			.SetEventKey("DEBUG_SET_FAME_AND_POWER")
			.SetEventAttribute("fame", fame)
			.SetEventAttribute("playerPower", playerPower)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});
	}

	public void RecievedClanWarEvent(ScriptMessage_CLAN_WAR_EVENT gsMessage)
	{
		var eventType = gsMessage.Data.GetInt("type");
		
		// Event types other than the three handled here are ignored.
		switch((ClanWarEventType)eventType)
		{
			case ClanWarEventType.ArenaStateChange:
				{
					// Missing fields fall back to 0, so a partial message still reaches the
					// callback.
					var arenaIndex = gsMessage.Data.GetInt("arenaIndex") ?? 0;
					var heat1 = (float)(gsMessage.Data.GetInt("heat1") ?? 0);
					// heat2 is a float because the fallback 0f widens the int. heat1 is cast
					// explicitly so both heats reach the callback as floats.
					var heat2 = gsMessage.Data.GetInt("heat2") ?? 0f;
					var score = gsMessage.Data.GetInt("score") ?? 0;

					if (arenaStateChangeCallback != null)
						arenaStateChangeCallback(arenaIndex, score, heat1, heat2);
				}
				break;
				
			case ClanWarEventType.ConfigurationChange:
				{
					if (clanWarConfigChangeCallback != null)
						clanWarConfigChangeCallback();
				}
				break;
				
			case ClanWarEventType.Order:
				{
					var order = new ClanWarDetails.WarOrder();
					order.playerId = gsMessage.Data.GetString("playerId");
					order.orderType = gsMessage.Data.GetInt("orderType") ?? 0;
					order.targetIndex = gsMessage.Data.GetInt("targetIndex") ?? 0;
					order.extraData = gsMessage.Data.GetString("extraData");
					// A missing time becomes the epoch value 0, not the current time.
					order.time = EpochToDateTime(gsMessage.Data.GetLong("time") ?? 0L);
					
					if (clanWarOrderCallback != null)
						clanWarOrderCallback(order);
				}
				break;
				
			default:
				break;
		}
	}

	public void AddArenaStateChangeCallback(Action<int, int, float, float> callback)
	{
		arenaStateChangeCallback = (Action<int, int, float, float>)Delegate.Combine(arenaStateChangeCallback, callback);
	}
	
	public void RemoveArenaStateChangeCallback(Action<int, int, float, float> callback)
	{
		arenaStateChangeCallback = (Action<int, int, float, float>)Delegate.Remove(arenaStateChangeCallback, callback);
	}
	
	public void AddClanWarConfigChangeCallback(Action callback)
	{
		clanWarConfigChangeCallback = (Action)Delegate.Combine(clanWarConfigChangeCallback, callback);
	}
	
	public void RemoveClanWarConfigChangeCallback(Action callback)
	{
		clanWarConfigChangeCallback = (Action)Delegate.Remove(clanWarConfigChangeCallback, callback);
	}

	public void AddClanWarOrderCallback(Action<ClanWarDetails.WarOrder> callback)
	{
		clanWarOrderCallback = (Action<ClanWarDetails.WarOrder>)Delegate.Combine(clanWarOrderCallback, callback);
	}
	
	public void RemoveClanWarOrderCallback(Action<ClanWarDetails.WarOrder> callback)
	{
		clanWarOrderCallback = (Action<ClanWarDetails.WarOrder>)Delegate.Remove(clanWarOrderCallback, callback);
	}

	public void GetLastLeaderboard(string shortCode, string countryCode, Action<List<string>, bool> callback)
	{
		new LogEventRequest_GET_LAST_LEADERBOARD()
			.Set_shortCode(shortCode)
			.Set_countryCode(countryCode = string.IsNullOrEmpty(countryCode) ? string.Empty : countryCode)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
				{
					var dialogMessages = new List<string>();
					if (!response.HasErrors)
					{
						// The server reply is read as lines "line1" to "line15". Missing lines are
						// skipped, so the list can be shorter than 15 or empty.
						for (var i = 1; i <= 15; i++)
						{
							var data = response.ScriptData.GetGSData("line" + i);
							if (data != null)
							{
								var stringData = (string)data.BaseData["message"];
								dialogMessages.Add(stringData);
							}
						}
					}
				
					callback(dialogMessages, response.HasErrors);
				}
			});	
	}

	public void SaveSnapshot(string base64, int level, int fame, int prestige, int power, int progress, int cityLevel, Action<bool> callback)
	{
		new LogEventRequest_SAVE_SNAPSHOT()
			.Set_gameData(base64)
			.Set_level(level)
			.Set_fame(fame)
			.Set_prestige(prestige)
			.Set_power(power)
			.Set_progress(progress)
			.Set_cityLevel(cityLevel)
			.Set_fileSize(Mathf.RoundToInt(base64.Length*0.75f))
			.Send (response => 
		{
			if (response.HasErrors)
				Debug.LogError("ERROR " + response.Errors.JSON);

			if (callback != null)
					callback(response.HasErrors);
				
			});
	}

	public void SendRecoverySnapshot(string targetPlayerId, string base64, int level, int fame, int prestige, int power, int progress, int cityLevel, long timestamp, Action<bool> callback)
	{
		new LogEventRequest_SEND_RECOVERY_SNAPSHOT ()
			.Set_targetPlayerId(targetPlayerId)
			.Set_gameData(base64)
			.Set_level(level)
			.Set_fame(fame)
			.Set_prestige(prestige)
			.Set_power(power)
			.Set_progress(progress)
			.Set_cityLevel(cityLevel)
			.Set_timestamp(timestamp)
			.Send (response => 
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);
				
				if (callback != null)
					callback(response.HasErrors);
				
			});		
	}

	public void GetRecoveryData(string targetPlayerId, int entryCount, int offset, Action<List<OnlineMessageRecoveryData>, bool> callback)
	{
		new LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER ()
			.Set_targetPlayerId(targetPlayerId)
			.Set_entryCount(entryCount)
			.Set_offset(offset)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
				{
					// The callback always gets a list, which is empty on error or when there is no
					// data.
					var reply = new List<OnlineMessageRecoveryData>();
					if (!response.HasErrors)
					{
						var data = response.ScriptData.GetGSDataList("data");
						if (data != null)
						{
							foreach (var item in data)
							{
								if (item != null)
								{
									// Each entry holds what SendRecoverySnapshot sent for the player.
									OnlineMessageRecoveryData recoveryData = new OnlineMessageRecoveryData();
									recoveryData.PlayerID = targetPlayerId;
									recoveryData.Base64 = item.GetString("gameData");
									recoveryData.HqLevel = item.GetInt("level") ?? 0;
									recoveryData.Fame = item.GetInt("fame") ?? 0;
									recoveryData.Prestige = item.GetInt("prestige") ?? 0;
									recoveryData.Power = item.GetInt("power") ?? 0;
									recoveryData.Progress = item.GetInt("progress") ?? 0;
									recoveryData.CityLevel = item.GetInt("cityLevel") ?? 0;
									recoveryData.Timestamp = item.GetLong("timestamp") ?? 0;
									reply.Add(recoveryData);
								}
							}
						}
					}
					
					callback(reply, response.HasErrors);
				}
			});
	}

    public void SetDataVersion(string dataType, int version, bool autoIncrement, Action<int, bool> callback)
    {
        new LogEventRequest_SET_DATA_VERSION()
        .Set_type(dataType)
        .Set_version(version)
        .Set_autoIncrement(autoIncrement ? 1 : 0)
        .Send(response =>
        {
            if (response.HasErrors)
                Debug.LogError("ERROR " + response.Errors.JSON);

            if (callback != null)
            {
                var result = 0;
                if(response.ScriptData != null)
                    result = (int)response.ScriptData.GetLong("version");

                callback(result, response.HasErrors);
            }
                
        });
    }

	public void UploadLocalizationDelta(string base64, Action<bool> callback)
	{
		new LogEventRequest_UPLOAD_LOCALIZATION_DELTA()
			.Set_base64(base64)
			.Send(response =>
			{
				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				if (callback != null)
					callback(response.HasErrors);
			});
		}

	public void DownloadLocalizationDelta(Action<string, bool> callback)
	{
		new LogEventRequest_DOWNLOAD_LOCALIZATION_DELTA()
			.Send(response =>
			{
				// The delta stays null on error or when the data or delta field is missing.
				string delta = null;

				if (response.HasErrors)
					Debug.LogError("ERROR " + response.Errors.JSON);

				else
				{
					if (response.ScriptData != null)
					{
						var data = response.ScriptData.GetGSData("data");
						if (data != null)
							delta = data.GetString("delta");
					}
				}

				if (callback != null)
					callback(delta, response.HasErrors);
			});
		}

}
