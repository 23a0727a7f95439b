/*
 * Sends named GameSparks log events for the fame race and clan wars and turns each reply's script
 * data into leaderboard, attacker, arena, war detail and history objects for the caller. Each
 * public method sends one request and hands its response to a parser, either inline or through a
 * shared static reader, so that replies from other request methods can reuse the same parsing.
 * Those readers call the small per-item readers for teams and attackers. Each callback gets the
 * parsed object and a success flag equal to the response having no errors, so a caller can get
 * success together with an empty or null result.
 */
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
			// Stays at its default unless the reply has no errors and carries script data, and the
			// success flag is computed separately, so success with an unparsed leaderboard is
			// possible when script data is absent.
			FameRaceLeaderboard fameRaceLeaderboard = default(FameRaceLeaderboard);
			if (!response.HasErrors && response.ScriptData != null)
			{
				fameRaceLeaderboard = new FameRaceLeaderboard();

				GSData scriptData = response.ScriptData.GetGSData("result");
				// The end time and event come from the nested "result" object. A missing "endTime"
				// becomes epoch 0 before conversion.
				fameRaceLeaderboard.endTime = EpochToDateTime(scriptData.GetLong("endTime") ?? 0);
				fameRaceLeaderboard.eventName = scriptData.GetString("eventId");
				GSData player = scriptData.GetGSData("player");
				fameRaceLeaderboard.player = new FameRaceEntry
				{
					playerId = player.GetString("playerId"),
					points = player.GetInt("points") ?? 0,
					position = player.GetInt("index") ?? 0,
					displayName = player.GetString("displayName"),
					pictureURL = player.GetString("picture"),
					location = player.GetInt("location") ?? 0,
					teamId = player.GetString("teamId"),
					teamName = player.GetString("teamName"),
					experienceLevel = player.GetInt("experienceLevel") ?? 0,
					headset = player.GetInt("headset") ?? 0
				};
				// "before" holds the entries listed ahead of the player. When it is absent,
				// playersBefore gets no entries and the leaderboard is still returned.
				List<GSData> beforeList = scriptData.GetGSDataList("before");
				if (beforeList != null)
				{
					for (int i = 0; i < beforeList.Count; i++)
					{
						GSData entry = beforeList[i];
						FameRaceEntry fameRaceEntry = new FameRaceEntry
						{
							playerId = entry.GetString("playerId"),
							points = entry.GetInt("points") ?? 0,
							position = entry.GetInt("index") ?? 0,
							displayName = entry.GetString("displayName"),
							pictureURL = entry.GetString("picture"),
							location = entry.GetInt("location") ?? 0,
							teamId = entry.GetString("teamId"),
							teamName = entry.GetString("teamName"),
							experienceLevel = entry.GetInt("experienceLevel") ?? 0,
							headset = entry.GetInt("headset") ?? 0
						};
						// Entries are appended in the order the server lists them, and the
						// server's own "index" value is kept as position rather than recomputed
						// here.
						fameRaceLeaderboard.playersBefore.Add(fameRaceEntry);
					}
				}
			}
			callback?.Invoke(fameRaceLeaderboard, !response.HasErrors);
		});
	}

	// CLAN WAR

	public static void ClanWarJoinAttack(Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_JOIN_ATTACK").Send(response =>
		{
			// With no callback the reply is not parsed at all, because nothing would receive the
			// result.
			if (callback != null)
			{
				List<ClanWarDetails.WarAttackerEntry> attackers = new List<ClanWarDetails.WarAttackerEntry>();
				// The callback gets three different shapes: an empty list with 0 on errors or
				// missing script data, null when the reply has no attackers or an empty list, and
				// a filled list otherwise.
				long lastEvent = 0L;
				if (!response.HasErrors)
				{
					GSData scriptData = response.ScriptData;
					if (scriptData != null)
					{
						List<GSData> attackerList = scriptData.GetGSDataList("attackers");
						// Read before the list check, so a reply with no attackers still reports
						// its lastEvent alongside a null list.
						lastEvent = scriptData.GetLong("lastEvent") ?? 0L;
						if (attackerList != null && attackerList.Count > 0)
						{
							for (int i = 0; i < attackerList.Count; i++)
							{
								GSData attackerData = attackerList[i];
								// This reply carries no state per attacker, so every entry is
								// marked state 1. That value passes the state filter the other
								// readers apply.
								ClanWarDetails.WarAttackerEntry item = new ClanWarDetails.WarAttackerEntry
								{
									name = attackerData.GetString("name"),
									id = attackerData.GetString("id"),
									score = attackerData.GetInt("score") ?? 0,
									attackCount = attackerData.GetInt("attackCount") ?? 0,
									state = 1
								};
								attackers.Add(item);
							}
						}
						else
						{
							attackers = null;
						}
					}
				}
				callback(attackers, lastEvent, !response.HasErrors);
			}
		});
	}

	public static void ClanWarGetAttackers(Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_GET_ALL_ATTACKERS").Send(response => ReadClanWarAttackers(response, callback));
	}

	/// <summary>
	/// Reads an attackers reply (also the reply of ClanWarsGetParticipationDetails).
	/// </summary>
	static void ReadClanWarAttackers(LogEventResponse response, Action<List<ClanWarDetails.WarAttackerEntry>, long, bool> callback)
	{
		List<ClanWarDetails.WarAttackerEntry> attackers = new List<ClanWarDetails.WarAttackerEntry>();
		long lastEvent = 0L;
		if (!response.HasErrors)
		{
			GSData scriptData = response.ScriptData;
			if (scriptData != null)
			{
				// A true "upToDate" means the caller's data is current. In that case attackers
				// becomes null and lastEvent stays 0, which tells the caller to keep what it has.
				bool? upToDate = scriptData.GetBoolean("upToDate");
				if (upToDate.HasValue && upToDate.Value)
				{
					attackers = null;
				}
				else
				{
					// All remaining fields sit under "result". If it is missing, the callback gets
					// an empty list instead of null.
					scriptData = scriptData.GetGSData("result");
					if (scriptData != null)
					{
						List<GSData> attackerList = scriptData.GetGSDataList("attackers");
						lastEvent = scriptData.GetLong("lastEvent") ?? 0L;
						if (attackerList != null && attackerList.Count > 0)
						{
							for (int i = 0; i < attackerList.Count; i++)
							{
								ClanWarDetails.WarAttackerEntry warAttackerEntry = ReadClanWarAttacker(attackerList[i]);
								// Attackers whose state is missing or below 1 are dropped. For
								// example, states 0, 1 and 2 yield two entries.
								if (warAttackerEntry.state >= 1)
								{
									attackers.Add(warAttackerEntry);
								}
							}
						}
						else
						{
							attackers = null;
						}
					}
				}
			}
		}
		// Success reflects only response errors, so an up-to-date reply is reported as success
		// with a null list.
		callback?.Invoke(attackers, lastEvent, !response.HasErrors);
	}

	public static void UpgradeClanWarArena(Action<ClanWarDetails.WarArenaData, bool> callback)
	{
		new LogEventRequest().SetEventKey("WAR_ARENA_UPGRADE").Send(response => ReadClanWarArena(response, callback));
	}

	/// <summary>
	/// Reads an arena reply (also the reply of ClanWarsGetArenaDetails).
	/// </summary>
	static void ReadClanWarArena(LogEventResponse response, Action<ClanWarDetails.WarArenaData, bool> callback)
	{
		// Stays null on errors, when the reply is up to date, or when "result" is missing. The
		// callback cannot tell these cases apart except through the success flag.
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
						warArenaData.score = scriptData.GetInt("score") ?? 0;
						// Defaults here differ from the arena reader in ReadClanWarDetails: a
						// missing multiplier becomes 0 here but 1 there, and the clamp and
						// dead-zone fallbacks are fixed at 50 and 10 rather than taken from
						// war-level values.
						warArenaData.multiplier = scriptData.GetFloat("multiplier") ?? 0f;
						warArenaData.nextAttack = EpochToDateTime(scriptData.GetLong("nextAttack") ?? 0);
						warArenaData.lastStateChange = EpochToDateTime(scriptData.GetLong("lastStateChange") ?? 0);
						warArenaData.multiplier1 = scriptData.GetFloat("multiplier1") ?? 1;
						warArenaData.multiplier2 = scriptData.GetFloat("multiplier2") ?? 1f;
						warArenaData.clamp1 = scriptData.GetInt("clamp1") ?? 50;
						warArenaData.clamp2 = scriptData.GetInt("clamp2") ?? 50;
						warArenaData.deadZone1 = scriptData.GetInt("deadZone1") ?? 10;
						warArenaData.deadZone2 = scriptData.GetInt("deadZone2") ?? 10;
						// All three fame values fall back to 65 when absent.
						warArenaData.fame = scriptData.GetInt("fame") ?? 65;
						warArenaData.fame1 = scriptData.GetInt("fame1") ?? 65;
						warArenaData.fame2 = scriptData.GetInt("fame2") ?? 65;
						// The reply key "lastEvent" is stored as lastEventSeen.
						warArenaData.lastEventSeen = scriptData.GetLong("lastEvent") ?? 0;
						warArenaData.heat1 = scriptData.GetFloat("heat1") ?? 0f;
						warArenaData.heat2 = scriptData.GetFloat("heat2") ?? 0f;
						List<GSData> attackerList = scriptData.GetGSDataList("attackers");
						if (attackerList != null && attackerList.Count > 0)
						{
							for (int i = 0; i < attackerList.Count; i++)
							{
								GSData attackerData = attackerList[i];
								// Parsed field by field the same way ReadClanWarAttacker does,
								// then filtered to state 1 or above, as ReadClanWarAttackers does.
								ClanWarDetails.WarAttackerEntry warAttackerEntry = new ClanWarDetails.WarAttackerEntry();
								warAttackerEntry.id = attackerData.GetString("id");
								warAttackerEntry.name = attackerData.GetString("name");
								warAttackerEntry.score = attackerData.GetInt("score") ?? 0;
								warAttackerEntry.attackCount = attackerData.GetInt("attackCount") ?? 0;
								warAttackerEntry.state = attackerData.GetInt("state") ?? 0;
								warAttackerEntry.isYourTeam = attackerData.GetBoolean("isYourTeam") ?? false;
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

	public static void ClanWarEndGame(Action<ClanWarDetails, bool, bool> callback)
	{
		// The reply is parsed as a full war details reply, including the ENDING flag passed as the
		// callback's third argument.
		new LogEventRequest().Send(response => ReadClanWarDetails(response, callback));
	}

	/// <summary>An attacker of a reply (the war's attackers, a past war's record).</summary>
	static ClanWarDetails.WarAttackerEntry ReadClanWarAttacker(GSData attackerData)
	{
		// A missing state becomes 0, which the state filters in the attackers and arena readers
		// discard.
		return new ClanWarDetails.WarAttackerEntry
		{
			id = attackerData.GetString("id"),
			name = attackerData.GetString("name"),
			score = attackerData.GetInt("score") ?? 0,
			attackCount = attackerData.GetInt("attackCount") ?? 0,
			state = attackerData.GetInt("state") ?? 0,
			isYourTeam = attackerData.GetBoolean("isYourTeam") ?? false
		};
	}

	/// <summary>
	/// A past war's record of the match history (ClanWarsGetMatchHistory): its teams and attackers, read as the war's
	/// details and attackers are, the clan's winnings and their most, and the war's start and end.
	/// </summary>
	static ClanWarHistory ReadClanWarHistory(GSData _war)
	{
		ClanWarHistory history = new ClanWarHistory();
		// A missing "teams" or "attackers" list becomes an empty list instead of null. Attackers
		// here are not filtered by state.
		history.teams = (_war.GetGSDataList("teams") ?? new List<GSData>()).ConvertAll(ReadClanWarTeam);
		history.attackers = (_war.GetGSDataList("attackers") ?? new List<GSData>()).ConvertAll(ReadClanWarAttacker);
		history.xp = _war.GetIntSafe("xp") ?? 0;
		history.fame = _war.GetIntSafe("fame") ?? 0;
		history.maxXP = _war.GetIntSafe("maxXP") ?? 0;
		history.maxFame = _war.GetIntSafe("maxFame") ?? 0;
		// The war's start comes from "warStartedAt" and its end, stored as time, from "endDate".
		// Both fall back to epoch 0.
		history.startDate = EpochToDateTime(_war.GetLongSafe("warStartedAt") ?? 0);
		history.time = EpochToDateTime(_war.GetLongSafe("endDate") ?? 0);
		return history;
	}

	/// <summary>A clan war team of a reply (the war's details, a past war's record).</summary>
	static ClanWarDetails.WarTeamData ReadClanWarTeam(GSData teamData)
	{
		ClanWarDetails.WarTeamData warTeamData = new ClanWarDetails.WarTeamData();
		warTeamData.teamId = teamData.GetString("id");
		warTeamData.teamName = teamData.GetString("teamName");
		warTeamData.bannerBase64 = teamData.GetString("banner");
		warTeamData.warPoints = teamData.GetIntSafe("warPoints") ?? 0;
		warTeamData.totalRank = teamData.GetIntSafe("totalRank") ?? 0;
		warTeamData.totalPrestige = teamData.GetIntSafe("totalPrestige") ?? 0;
		warTeamData.memberCount = teamData.GetIntSafe("memberCount") ?? 0;
		warTeamData.xp = teamData.GetIntSafe("xp") ?? 0;
		// "orders" is an object keyed by name, not a list. Each value is cast to GSData and null
		// values are skipped.
		GSData orders = teamData.GetGSData("orders");
		if (orders != null)
		{
			foreach (string key in orders.BaseData.Keys)
			{
				GSData orderData = (GSData)orders.BaseData[key];
				if (orderData != null)
				{
					ClanWarDetails.WarOrder warOrder = new ClanWarDetails.WarOrder();
					warOrder.playerId = orderData.GetString("playerId");
					warOrder.orderType = orderData.GetIntSafe("orderType") ?? 0;
					warOrder.targetIndex = orderData.GetIntSafe("targetIndex") ?? 0;
					warOrder.extraData = orderData.GetString("extraData");
					warOrder.time = EpochToDateTime(orderData.GetLongSafe("time") ?? 0);
					// Orders are added in the order the dictionary's keys are enumerated. No
					// sorting by time happens here.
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
		// Stays at its default on errors or missing script data. The ENDING flag below is read
		// separately.
		ClanWarDetails clanWarDetails = default(ClanWarDetails);
		if (!response.HasErrors && response.ScriptData != null)
		{
			GSData scriptData = response.ScriptData;
			clanWarDetails = new ClanWarDetails();
			// Top-level keys are capitalised ("YourScore", "TimeLeft"), while keys inside
			// "Details" are lower case, so a new field must match the casing of its level.
			clanWarDetails.yourScore = scriptData.GetIntSafe("YourScore") ?? 0;
			clanWarDetails.enemyScore = scriptData.GetIntSafe("EnemyScore") ?? 0;
			clanWarDetails.xp = scriptData.GetIntSafe("XP") ?? 0;
			clanWarDetails.fame = scriptData.GetIntSafe("Fame") ?? 0;
			clanWarDetails.reward1 = scriptData.GetIntSafe("reward1") ?? 0;
			clanWarDetails.reward2 = scriptData.GetIntSafe("reward2") ?? 0;
			clanWarDetails.reward3 = scriptData.GetIntSafe("reward3") ?? 0;
			// TimeLeft is read as an int of milliseconds and converted to a TimeSpan.
			clanWarDetails.timeLeft = MSToTimeSpan(scriptData.GetIntSafe("TimeLeft") ?? 0);
			clanWarDetails.lastHeartbeat = EpochToDateTime(scriptData.GetLongSafe("LastHeartbeat") ?? 0);
			bool? isDetailed = scriptData.GetBoolean("IsDetailed");
			// A missing IsDetailed counts as false, which skips the Details block and leaves
			// extraData unset.
			clanWarDetails.isDetailed = isDetailed.HasValue && isDetailed.Value;
			bool? isParticipant = scriptData.GetBoolean("IsParticipant");
			clanWarDetails.isParticipant = isParticipant.HasValue && isParticipant.Value;
			if (clanWarDetails.isDetailed)
			{
				ClanWarDetails.ExtraData extraData = new ClanWarDetails.ExtraData();
				GSData details = scriptData.GetGSData("Details");
				extraData.ownerTeamId = details.GetString("ownerTeamID");
				extraData.warStartedAt = EpochToDateTime(details.GetLongSafe("warStartedAt") ?? 0);
				extraData.endDate = EpochToDateTime(details.GetLongSafe("endDate") ?? 0);
				extraData.lastEventEpoch = details.GetLongSafe("lastEvent") ?? 0;
				// These war-level defaults, 10 and 50, also serve as the fallbacks for every
				// arena's dead zones and clamps below.
				extraData.deadZone = details.GetIntSafe("deadZone") ?? 10;
				extraData.clamp = details.GetIntSafe("clamp") ?? 50;
				extraData.compatVersion = details.GetIntSafe("compatVersion") ?? 0;
				extraData.tier = details.GetIntSafe("tier") ?? 0;
				extraData.yourXP = details.GetIntSafe("yourXP") ?? 0;
				extraData.yourFame = details.GetIntSafe("yourFame") ?? 0;
				extraData.maxXP = details.GetIntSafe("maxXP") ?? 0;
				extraData.maxFame = details.GetIntSafe("maxFame") ?? 0;
				List<GSData> teamList = details.GetGSDataList("teams");
				List<GSData> arenaList = details.GetGSDataList("arenas");
				// Teams and arenas are only read when both lists are present. If either is
				// missing, both stay empty.
				if (teamList != null && arenaList != null)
				{
					for (int i = 0; i < teamList.Count; i++)
					{
						extraData.teams.Add(ReadClanWarTeam(teamList[i]));
					}
					for (int j = 0; j < arenaList.Count; j++)
					{
						GSData arenaData = arenaList[j];
						ClanWarDetails.WarArenaData warArenaData = new ClanWarDetails.WarArenaData();
						warArenaData.score = arenaData.GetIntSafe("score") ?? 0;
						// Unlike ReadClanWarArena, a missing multiplier here defaults to 1.
						warArenaData.multiplier = arenaData.GetFloat("multiplier") ?? 1f;
						warArenaData.nextAttack = EpochToDateTime(arenaData.GetLongSafe("nextAttack") ?? 0);
						warArenaData.lastStateChange = EpochToDateTime(arenaData.GetLongSafe("lastStateChange") ?? 0);
						warArenaData.multiplier1 = arenaData.GetFloat("multiplier1") ?? 1f;
						warArenaData.multiplier2 = arenaData.GetFloat("multiplier2") ?? 1f;
						// A missing arena clamp falls back to the war's clamp rather than a
						// constant. For example, a war clamp of 40 and no "clamp1" give clamp1 =
						// 40, and with no war clamp either it is 50.
						warArenaData.clamp1 = arenaData.GetIntSafe("clamp1") ?? extraData.clamp;
						warArenaData.clamp2 = arenaData.GetIntSafe("clamp2") ?? extraData.clamp;
						warArenaData.deadZone1 = arenaData.GetIntSafe("deadZone1") ?? extraData.deadZone;
						warArenaData.deadZone2 = arenaData.GetIntSafe("deadZone2") ?? extraData.deadZone;
						// Heat is read as an integer here but as a float in ReadClanWarArena, so
						// fractional heat is not kept by this reader.
						warArenaData.heat1 = arenaData.GetIntSafe("heat1") ?? 0;
						warArenaData.heat2 = arenaData.GetIntSafe("heat2") ?? 0;
						extraData.arenas.Add(warArenaData);
					}
				}
				clanWarDetails.extraData = extraData;
			}
		}
		if (callback != null)
		{
			bool ending = false;
			// ENDING is only read from a reply without errors that contains the key. Otherwise the
			// war is reported as not ending.
			if (!response.HasErrors && response.ScriptData != null && response.ScriptData.ContainsKey("ENDING"))
			{
				bool? endingFlag = response.ScriptData.GetBoolean("ENDING");
				ending = endingFlag.HasValue && endingFlag.Value;
			}
			// The success flag and the ending flag are independent: a successful reply without
			// ENDING passes true and false.
			callback(clanWarDetails, !response.HasErrors, ending);
		}
	}
}
