using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

#pragma warning disable CS0618

public partial class GameSparksManager : MonoBehaviour
{

	// FAME RACE

	public static void GetFameRace(Action<FameRaceLeaderboard, bool> callback)
	{
		new LogEventRequest().SetEventKey("FAME_RACE_GET").Send(response =>
		{
			// Stays null unless the response succeeded with script data, so callers must check for
			// null even when the success flag is true.
			FameRaceLeaderboard fameRaceLeaderboard = default(FameRaceLeaderboard);
			if (!response.HasErrors && response.ScriptData != null)
			{
				fameRaceLeaderboard = new FameRaceLeaderboard();

				// Assumes result and player are present. Either one missing throws inside the
				// response handler before the callback runs.
				GSData scriptData = response.ScriptData.GetGSData("result");
				// A missing endTime becomes epoch 0 rather than leaving the value unset.
				fameRaceLeaderboard.endTime = EpochToDateTime(scriptData.GetLong("endTime") ?? 0);
				fameRaceLeaderboard.eventName = scriptData.GetString("eventId");
				GSData item = scriptData.GetGSData("player");
				fameRaceLeaderboard.player = new FameRaceEntry
				{
					playerId = item.GetString("playerId"),
					points = item.GetInt("points") ?? 0,
					position = item.GetInt("index") ?? 0,
					displayName = item.GetString("displayName"),
					pictureURL = item.GetString("picture"),
					location = item.GetInt("location") ?? 0,
					teamId = item.GetString("teamId"),
					teamName = item.GetString("teamName"),
					experienceLevel = item.GetInt("experienceLevel") ?? 0,
					headset = item.GetInt("headset") ?? 0
				};
				List<GSData> gSDataList = scriptData.GetGSDataList("before");
				if (gSDataList != null)
				{
					for (int i = 0; i < gSDataList.Count; i++)
					{
						GSData gSData = gSDataList[i];
						FameRaceEntry fameRaceEntry = new FameRaceEntry
						{
							playerId = gSData.GetString("playerId"),
							points = gSData.GetInt("points") ?? 0,
							position = gSData.GetInt("index") ?? 0,
							displayName = gSData.GetString("displayName"),
							pictureURL = gSData.GetString("picture"),
							location = gSData.GetInt("location") ?? 0,
							teamId = gSData.GetString("teamId"),
							teamName = gSData.GetString("teamName"),
							experienceLevel = gSData.GetInt("experienceLevel") ?? 0,
							headset = gSData.GetInt("headset") ?? 0
						};
						// Assumes FameRaceLeaderboard creates playersBefore. The entries keep the
						// server's order.
						fameRaceLeaderboard.playersBefore.Add(fameRaceEntry);
					}
				}
			}
			// The callback runs even on error, with a null leaderboard and false.
			callback?.Invoke(fameRaceLeaderboard, !response.HasErrors);
		});
	}

	// CLAN WAR

	public static void ClanWarJoinAttack(Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_JOIN_ATTACK").Send(response =>
		{
			if (callback != null)
			{
				List<ClanWarDetails.WarAttackerEntry> list = new List<ClanWarDetails.WarAttackerEntry>();
				long num = 0L;
				// On error, the list stays empty and the event id 0. An empty or missing attackers
				// array gives null instead, which differs from the error case.
				if (!response.HasErrors)
				{
					GSData scriptData = response.ScriptData;
					if (scriptData != null)
					{
						List<GSData> gSDataList = scriptData.GetGSDataList("attackers");
						num = scriptData.GetLong("lastEvent") ?? 0L;
						if (gSDataList != null && gSDataList.Count > 0)
						{
							for (int i = 0; i < gSDataList.Count; i++)
							{
								GSData gSData = gSDataList[i];
								ClanWarDetails.WarAttackerEntry item = new ClanWarDetails.WarAttackerEntry
								{
									name = gSData.GetString("name"),
									id = gSData.GetString("id"),
									score = gSData.GetInt("score") ?? 0,
									attackCount = gSData.GetInt("attackCount") ?? 0,
									state = 1
								};
								list.Add(item);
							}
						}
						else
						{
							list = null;
						}
					}
				}
				callback(list, num, !response.HasErrors);
			}
		});
	}

	/// <summary>
	/// Fetches all attackers. The list comes back null when the server reports upToDate, or when
	/// the result has no attackers, so callers can tell that nothing changed from an empty list. On
	/// error or missing script data, the list is empty and the event id is 0.
	/// </summary>
	public static void ClanWarGetAttackers(Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_GET_ALL_ATTACKERS").Send(response => ReadClanWarAttackers(response, callback));
	}

	/// <summary>
	/// Reads an attackers reply (also the reply of ClanWarsGetParticipationDetails).
	/// </summary>
	static void ReadClanWarAttackers(LogEventResponse response, Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		List<ClanWarDetails.WarAttackerEntry> list = new List<ClanWarDetails.WarAttackerEntry>();
		long num = 0L;
		if (!response.HasErrors)
		{
			GSData scriptData = response.ScriptData;
			if (scriptData != null)
			{
				bool? boolean = scriptData.GetBoolean("upToDate");
				// Only an explicit true counts as up to date; a missing flag reads the result.
				if (boolean.HasValue && boolean.Value)
				{
					list = null;
				}
				else
				{
					scriptData = scriptData.GetGSData("result");
					if (scriptData != null)
					{
						List<GSData> gSDataList = scriptData.GetGSDataList("attackers");
						num = scriptData.GetLong("lastEvent") ?? 0L;
						if (gSDataList != null && gSDataList.Count > 0)
						{
							for (int i = 0; i < gSDataList.Count; i++)
							{
								ClanWarDetails.WarAttackerEntry warAttackerEntry = ReadClanWarAttacker(gSDataList[i]);
								// Entries with a state of 0, or with no state at all (which
								// defaults to 0), are dropped.
								if (warAttackerEntry.state >= 1)
								{
									list.Add(warAttackerEntry);
								}
							}
						}
						else
						{
							list = null;
						}
					}
				}
			}
		}
		callback?.Invoke(list, num, !response.HasErrors);
	}

	/// <summary>
	/// Asks for an arena upgrade. The data is null on error, when there is no script data, when the
	/// server says upToDate, or when result is missing.
	/// </summary>
	public static void UpgradeClanWarArena(Action<ClanWarDetails.WarArenaData, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_ARENA_UPGRADE").Send(response => ReadClanWarArena(response, callback));
	}

	/// <summary>
	/// Reads an arena reply (also the reply of ClanWarsGetArenaDetails).
	/// </summary>
	static void ReadClanWarArena(LogEventResponse response, Action<ClanWarDetails.WarArenaData, bool> callback)
	{
		ClanWarDetails.WarArenaData warArenaData = null;
		if (!response.HasErrors)
		{
			GSData scriptData = response.ScriptData;
			if (scriptData != null)
			{
				bool? upToDate = scriptData.GetBoolean("upToDate");
				if (!(upToDate.HasValue && upToDate.Value))
				{
					scriptData = scriptData.GetGSData("result");
					if (scriptData != null)
					{
						warArenaData = new ClanWarDetails.WarArenaData();
						int score = scriptData.GetInt("score") ?? 0;
						warArenaData.score = score;
						float multiplier = scriptData.GetFloat("multiplier") ?? 0f;
						warArenaData.multiplier = multiplier;
						long nextAttack = scriptData.GetLong("nextAttack") ?? 0;
						warArenaData.nextAttack = EpochToDateTime(nextAttack);
						long lastStateChange = scriptData.GetLong("lastStateChange") ?? 0;
						warArenaData.lastStateChange = EpochToDateTime(lastStateChange);
						// Multipliers default to 1 when absent, clamps to 50, dead zones to 10
						// and fame to 65. The plain multiplier defaults to 0.
						float multiplier2 = scriptData.GetFloat("multiplier1") ?? 1;
						warArenaData.multiplier1 = multiplier2;
						float multiplier3 = scriptData.GetFloat("multiplier2") ?? 1f;
						warArenaData.multiplier2 = multiplier3;
						int clamp = scriptData.GetInt("clamp1") ?? 50;
						warArenaData.clamp1 = clamp;
						int clamp2 = scriptData.GetInt("clamp2") ?? 50;
						warArenaData.clamp2 = clamp2;
						int deadZone = scriptData.GetInt("deadZone1") ?? 10;
						warArenaData.deadZone1 = deadZone;
						int deadZone2 = scriptData.GetInt("deadZone2") ?? 10;
						warArenaData.deadZone2 = deadZone2;
						int fame = scriptData.GetInt("fame") ?? 65;
						warArenaData.fame = fame;
						int fame2 = scriptData.GetInt("fame1") ?? 65;
						warArenaData.fame1 = fame2;
						int fame3 = scriptData.GetInt("fame2") ?? 65;
						warArenaData.fame2 = fame3;
						long lastEventSeen = scriptData.GetLong("lastEvent") ?? 0;
						warArenaData.lastEventSeen = lastEventSeen;
						float heat = scriptData.GetFloat("heat1") ?? 0f;
						warArenaData.heat1 = heat;
						float heat2 = scriptData.GetFloat("heat2") ?? 0f;
						warArenaData.heat2 = heat2;
						List<GSData> gSDataList = scriptData.GetGSDataList("attackers");
						if (gSDataList != null && gSDataList.Count > 0)
						{
							for (int i = 0; i < gSDataList.Count; i++)
							{
								GSData gSData = gSDataList[i];
								ClanWarDetails.WarAttackerEntry warAttackerEntry = new ClanWarDetails.WarAttackerEntry();
								warAttackerEntry.id = gSData.GetString("id");
								warAttackerEntry.name = gSData.GetString("name");
								warAttackerEntry.score = gSData.GetInt("score") ?? 0;
								warAttackerEntry.attackCount = gSData.GetInt("attackCount") ?? 0;
								warAttackerEntry.state = gSData.GetInt("state") ?? 0;
								warAttackerEntry.isYourTeam = gSData.GetBoolean("isYourTeam") ?? false;
								// Only attackers with a state of at least 1 are kept, as in
								// ClanWarGetAttackers.
								if (warAttackerEntry.state >= 1)
								{
									warArenaData.attackers.Add(warAttackerEntry);
								}
							}
						}
					}
				}
			}
		}
		callback?.Invoke(warArenaData, !response.HasErrors);
	}

	/// <summary>
	/// Reads the result of a finished clan war. The callback gets the details (null on error or
	/// when no script data came back), whether the request succeeded, and whether the response
	/// carried a true ENDING flag.
	/// </summary>
	public static void ClanWarEndGame(Action<ClanWarDetails, bool, bool> callback)
	{
		// No event key is set on this request, unlike every other event request in this file.
		new LogEventRequest().Send(response => ReadClanWarDetails(response, callback));
	}

	/// <summary>An attacker of a reply (the war's attackers, a past war's record).</summary>
	static ClanWarDetails.WarAttackerEntry ReadClanWarAttacker(GSData gSData)
	{
		return new ClanWarDetails.WarAttackerEntry
		{
			id = gSData.GetString("id"),
			name = gSData.GetString("name"),
			score = gSData.GetInt("score") ?? 0,
			attackCount = gSData.GetInt("attackCount") ?? 0,
			state = gSData.GetInt("state") ?? 0,
			isYourTeam = gSData.GetBoolean("isYourTeam") ?? false
		};
	}

	/// <summary>
	/// A past war's record of the match history (ClanWarsGetMatchHistory): its teams and attackers, read as the war's
	/// details and attackers are, the clan's winnings and their most, and the war's start and end.
	/// </summary>
	static ClanWarHistory ReadClanWarHistory(GSData _war)
	{
		ClanWarHistory history = new ClanWarHistory();
		history.teams = (_war.GetGSDataList("teams") ?? new List<GSData>()).ConvertAll(ReadClanWarTeam);
		history.attackers = (_war.GetGSDataList("attackers") ?? new List<GSData>()).ConvertAll(ReadClanWarAttacker);
		history.xp = _war.GetIntSafe("xp") ?? 0;
		history.fame = _war.GetIntSafe("fame") ?? 0;
		history.maxXP = _war.GetIntSafe("maxXP") ?? 0;
		history.maxFame = _war.GetIntSafe("maxFame") ?? 0;
		history.startDate = EpochToDateTime(_war.GetLongSafe("warStartedAt") ?? 0);
		history.time = EpochToDateTime(_war.GetLongSafe("endDate") ?? 0);
		return history;
	}

	/// <summary>A clan war team of a reply (the war's details, a past war's record).</summary>
	static ClanWarDetails.WarTeamData ReadClanWarTeam(GSData gSData2)
	{
		ClanWarDetails.WarTeamData warTeamData = new ClanWarDetails.WarTeamData();
		warTeamData.teamId = gSData2.GetString("id");
		warTeamData.teamName = gSData2.GetString("teamName");
		warTeamData.bannerBase64 = gSData2.GetString("banner");
		int warPoints = gSData2.GetIntSafe("warPoints") ?? 0;
		warTeamData.warPoints = warPoints;
		int totalRank = gSData2.GetIntSafe("totalRank") ?? 0;
		warTeamData.totalRank = totalRank;
		int totalPrestige = gSData2.GetIntSafe("totalPrestige") ?? 0;
		warTeamData.totalPrestige = totalPrestige;
		int memberCount = gSData2.GetIntSafe("memberCount") ?? 0;
		warTeamData.memberCount = memberCount;
		int xp2 = gSData2.GetIntSafe("xp") ?? 0;
		warTeamData.xp = xp2;
		GSData gSData3 = gSData2.GetGSData("orders");
		if (gSData3 != null)
		{
			// Orders arrive as an object keyed by string, not as a list, so
			// they are added in the order the keys are enumerated.
			foreach (string key in gSData3.BaseData.Keys)
			{
				// The direct cast assumes every value under orders is itself
				// an object.
				GSData gSData4 = (GSData)gSData3.BaseData[key];
				if (gSData4 != null)
				{
					ClanWarDetails.WarOrder warOrder = new ClanWarDetails.WarOrder();
					warOrder.playerId = gSData4.GetString("playerId");
					int orderType = gSData4.GetIntSafe("orderType") ?? 0;
					warOrder.orderType = orderType;
					int targetIndex = gSData4.GetIntSafe("targetIndex") ?? 0;
					warOrder.targetIndex = targetIndex;
					warOrder.extraData = gSData4.GetString("extraData");
					long time = gSData4.GetLongSafe("time") ?? 0;
					warOrder.time = EpochToDateTime(time);
					warTeamData.orders.Add(warOrder);
				}
			}
		}
		return warTeamData;
	}

	/// <summary>
	/// Reads a clan war details reply (also the reply of ClanWarsGetDetails).
	/// </summary>
	static void ReadClanWarDetails(LogEventResponse response, Action<ClanWarDetails, bool, bool> callback)
	{
		ClanWarDetails clanWarDetails = default(ClanWarDetails);
		if (!response.HasErrors && response.ScriptData != null)
		{
			GSData scriptData = response.ScriptData;
			clanWarDetails = new ClanWarDetails();
			int yourScore = scriptData.GetIntSafe("YourScore") ?? 0;
			clanWarDetails.yourScore = yourScore;
			int enemyScore = scriptData.GetIntSafe("EnemyScore") ?? 0;
			clanWarDetails.enemyScore = enemyScore;
			int xp = scriptData.GetIntSafe("XP") ?? 0;
			clanWarDetails.xp = xp;
			int fame = scriptData.GetIntSafe("Fame") ?? 0;
			clanWarDetails.fame = fame;
			int reward = scriptData.GetIntSafe("reward1") ?? 0;
			clanWarDetails.reward1 = reward;
			int reward2 = scriptData.GetIntSafe("reward2") ?? 0;
			clanWarDetails.reward2 = reward2;
			int reward3 = scriptData.GetIntSafe("reward3") ?? 0;
			clanWarDetails.reward3 = reward3;
			int timeLeft = scriptData.GetIntSafe("TimeLeft") ?? 0;
			clanWarDetails.timeLeft = MSToTimeSpan(timeLeft);
			long lastHeartbeat = scriptData.GetLongSafe("LastHeartbeat") ?? 0;
			clanWarDetails.lastHeartbeat = EpochToDateTime(lastHeartbeat);
			bool? isDetailed = scriptData.GetBoolean("IsDetailed");
			clanWarDetails.isDetailed = isDetailed.HasValue && isDetailed.Value;
			bool? isParticipant = scriptData.GetBoolean("IsParticipant");
			clanWarDetails.isParticipant = isParticipant.HasValue && isParticipant.Value;
			// The Details block is read only when IsDetailed is true. A missing or null
			// IsDetailed leaves extraData unset.
			if (clanWarDetails.isDetailed)
			{
				ClanWarDetails.ExtraData extraData = new ClanWarDetails.ExtraData();
				GSData gSData = scriptData.GetGSData("Details");
				extraData.ownerTeamId = gSData.GetString("ownerTeamID");
				long warStartedAt = gSData.GetLongSafe("warStartedAt") ?? 0;
				extraData.warStartedAt = EpochToDateTime(warStartedAt);
				long endDate = gSData.GetLongSafe("endDate") ?? 0;
				extraData.endDate = EpochToDateTime(endDate);
				long lastEventEpoch = gSData.GetLongSafe("lastEvent") ?? 0;
				extraData.lastEventEpoch = lastEventEpoch;
				int deadZone = gSData.GetIntSafe("deadZone") ?? 10;
				extraData.deadZone = deadZone;
				int clamp = gSData.GetIntSafe("clamp") ?? 50;
				extraData.clamp = clamp;
				int compatVersion = gSData.GetIntSafe("compatVersion") ?? 0;
				extraData.compatVersion = compatVersion;
				int tier = gSData.GetIntSafe("tier") ?? 0;
				extraData.tier = tier;
				int yourXP = gSData.GetIntSafe("yourXP") ?? 0;
				extraData.yourXP = yourXP;
				int yourFame = gSData.GetIntSafe("yourFame") ?? 0;
				extraData.yourFame = yourFame;
				int maxXP = gSData.GetIntSafe("maxXP") ?? 0;
				extraData.maxXP = maxXP;
				int maxFame = gSData.GetIntSafe("maxFame") ?? 0;
				extraData.maxFame = maxFame;
				List<GSData> gSDataList = gSData.GetGSDataList("teams");
				List<GSData> gSDataList2 = gSData.GetGSDataList("arenas");
				// Teams and arenas are filled only when both lists are present. If either one
				// is missing, both stay as they were when ExtraData was built.
				if (gSDataList != null && gSDataList2 != null)
				{
					for (int i = 0; i < gSDataList.Count; i++)
					{
						extraData.teams.Add(ReadClanWarTeam(gSDataList[i]));
					}
					for (int j = 0; j < gSDataList2.Count; j++)
					{
						GSData gSData5 = gSDataList2[j];
						ClanWarDetails.WarArenaData warArenaData = new ClanWarDetails.WarArenaData();
						int score = gSData5.GetIntSafe("score") ?? 0;
						warArenaData.score = score;
						// A missing multiplier defaults to 1 here, but to 0 in
						// UpgradeClanWarArena.
						float multiplier = gSData5.GetFloat("multiplier") ?? 1f;
						warArenaData.multiplier = multiplier;
						long nextAttack = gSData5.GetLongSafe("nextAttack") ?? 0;
						warArenaData.nextAttack = EpochToDateTime(nextAttack);
						long lastStateChange = gSData5.GetLongSafe("lastStateChange") ?? 0;
						warArenaData.lastStateChange = EpochToDateTime(lastStateChange);
						float multiplier2 = gSData5.GetFloat("multiplier1") ?? 1f;
						warArenaData.multiplier1 = multiplier2;
						float multiplier3 = gSData5.GetFloat("multiplier2") ?? 1f;
						warArenaData.multiplier2 = multiplier3;
						// Per-arena clamp and dead zone fall back to the war-wide values read
						// above. With no arena or war-wide value, clamp ends at 50 and the
						// dead zone at 10.
						int clamp2 = gSData5.GetIntSafe("clamp1") ?? extraData.clamp;
						warArenaData.clamp1 = clamp2;
						int clamp3 = gSData5.GetIntSafe("clamp2") ?? extraData.clamp;
						warArenaData.clamp2 = clamp3;
						int deadZone2 = gSData5.GetIntSafe("deadZone1") ?? extraData.deadZone;
						warArenaData.deadZone1 = deadZone2;
						int deadZone3 = gSData5.GetIntSafe("deadZone2") ?? extraData.deadZone;
						warArenaData.deadZone2 = deadZone3;
						// Heat is read as an integer here, while the arena upgrade reads it as
						// a float, so fractional heat is not kept on this path.
						int heat = gSData5.GetIntSafe("heat1") ?? 0;
						warArenaData.heat1 = heat;
						int heat2 = gSData5.GetIntSafe("heat2") ?? 0;
						warArenaData.heat2 = heat2;
						extraData.arenas.Add(warArenaData);
					}
				}
				clanWarDetails.extraData = extraData;
			}
		}
		if (callback != null)
		{
			bool obj = false;
			// ENDING is read only on a successful response that has script data, and only when
			// the key is present; otherwise the third callback argument stays false.
			if (!response.HasErrors && response.ScriptData != null && response.ScriptData.ContainsKey("ENDING"))
			{
				bool? boolean = response.ScriptData.GetBoolean("ENDING");
				obj = boolean.HasValue && boolean.Value;
			}
			callback(clanWarDetails, !response.HasErrors, obj);
		}
	}
}
