/*
 * Turns GameSparks responses into Clan objects for the partial GameSparksManager, through four
 * nested handler classes that each hold a callback. GetClanRequest builds one full clan with
 * members from a LogEventResponse. ClanListRequest and TeamListRequest build lists of summary
 * clans, with either parsed or blank members. ClanRankingRequest builds a leaderboard page plus
 * the rank of the player's own clan. Each handler reads the response, then invokes its callback
 * once with a success flag taken from response.HasErrors. Along the way they read or write shared
 * state: Clan.Current, unseenChatCallback, UIClanChatButton.unseenMessages and
 * GameFSM.liveData.seasonIndex.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
	/// <summary>
	/// Holds the callback for a single-clan lookup; it receives the parsed clan, or null, and
	/// whether the response had no errors.
	/// </summary>
	private sealed class GetClanRequest
	{
		internal Action<Clan, bool> callback;

		/// <summary>
		/// Fields come from two places: the clan-level fields come from the shared "extra" object,
		/// and the identity, owner and member list come from each CLAN entry in "teams". The
		/// callback runs even on error, with a null clan and false.
		/// </summary>
		internal void HandleGetClanResponse(LogEventResponse response)
		{
			Clan clan = null;
			if (!response.HasErrors)
			{
				GSData scriptData = response.ScriptData;
				GSData extraData = scriptData.GetGSData("extra");
				List<GSData> teams = scriptData.GetGSDataList("teams");
				// When the server reports "upToDate", no parsing happens and the cached
				// Clan.Current is handed back as is.
				bool? flag = scriptData.GetBoolean("upToDate");
				if (flag.HasValue && flag.Value)
				{
					clan = Clan.Current;
				}
				else if (teams != null && extraData != null)
				{
					// There is no break, so if several CLAN teams are present, each one replaces
					// clan and the last one wins.
					for (int i = 0; i < teams.Count; i++)
					{
						GSData team = teams[i];
						string teamType = team.GetString("teamType");
						if (!(teamType == "CLAN"))
						{
							continue;
						}
						// These values come from extraData, not from team, so every CLAN team in
						// the loop gets the same banner, totals and per-player arrays.
						string banner = extraData.GetString("banner");
						string description = extraData.GetString("description");
						string language = extraData.GetString("language");
						// Fields read with .Value are required: a missing key makes the nullable
						// throw, whereas fields using ?? fall back to 0 or false.
						int minRank = extraData.GetInt("minRank").Value;
						bool isOpen = extraData.GetBoolean("isOpen").Value;
						int totalRank = extraData.GetInt("totalRank").Value;
						int totalPower = extraData.GetInt("totalPower").Value;
						int totalPrestige = extraData.GetInt("totalPrestige") ?? 0;
						flag = extraData.GetBoolean("hasUnseenMessages");
						bool hasUnseenMessages = flag.HasValue && flag.Value;
						List<GSData> roles = extraData.GetGSDataList("roles");
						List<GSData> members = team.GetGSDataList("members");
						GSData owner = team.GetGSData("owner");
						string ownerId = owner.GetString("id");
						string ownerName = owner.GetString("displayName");
						string name = team.GetString("teamName");
						string id = team.GetString("teamId");
						double time = extraData.GetDouble("time").Value;
						List<int> playerLevel = extraData.GetIntList("playerLevel");
						List<int> playerFame = extraData.GetIntList("playerFame");
						List<int> playerPower = extraData.GetIntList("playerPower");
						List<int> playerIcon = extraData.GetIntList("playerIcon");
						List<double> playerActivity = extraData.GetDoubleList("playerActivity");
						ClanWarState clanWarState = (ClanWarState)(extraData.GetInt("clanWarState") ?? 0);
						int xp = extraData.GetInt("xp") ?? 0;
						int level = extraData.GetInt("level") ?? 0;
						float clanActivity = extraData.GetFloat("activity") ?? 0f;
						float longitude = extraData.GetFloat("longitude") ?? 0f;
						int matchmakingPower = extraData.GetInt("matchmakingPower") ?? 0;
						int weightedPower = extraData.GetInt("weightedPower") ?? 0;
						int fame = extraData.GetInt("clanFame") ?? 0;
						long lastEvent = extraData.GetLong("lastEvent") ?? 0L;
						int warWins = extraData.GetInt("warWins") ?? 0;
						flag = extraData.GetBoolean("quarantine");
						bool clanQuarantine = flag.HasValue && flag.Value;
						// nextWar is an epoch value; when it is absent, 0 is converted, which
						// yields the epoch itself.
						DateTime nextWar = GameSparksManager.EpochToDateTime(extraData.GetLong("nextWar") ?? 0L);
						clan = new Clan(id, name, ownerId, ownerName, banner, description, language, minRank, isOpen, totalRank, totalPower, 0, totalPrestige, clanWarState, xp, level, clanActivity, longitude, matchmakingPower, weightedPower, warWins, fame);
						clan.lastEvent = lastEvent;
						clan.nextWar = nextWar;
						clan.quarantine = clanQuarantine;
						// The per-player lists (playerLevel, playerFame, playerPower, playerIcon,
						// playerActivity) are parallel to members and indexed by the same j. Only
						// playerLevel's length is checked; if it is shorter than members, no
						// member is added at all.
						int memberCount = members.Count;
						if (playerLevel.Count >= memberCount)
						{
							for (int j = 0; j < memberCount; j++)
							{
								GSData member = members[j];
								string memberId = member.GetString("id");
								string displayName = member.GetString("displayName");
								bool online = member.GetBoolean("online").Value;
								flag = member.GetBoolean("quarantine");
								bool quarantine = flag.HasValue && flag.Value;
								ClanRole clanRole = ClanRole.None;
								// The team owner is always ClanMaster, whatever the roles list
								// says.
								if (memberId == ownerId)
								{
									clanRole = ClanRole.ClanMaster;
								}
								else if (roles != null && roles.Count > 0)
								{
									// The scan does not break, so when one player has several role
									// entries, the last valid one wins.
									for (int l = 0; l < roles.Count; l++)
									{
										GSData roleData = roles[l];
										if (!(memberId == roleData.GetString("playerID")))
										{
											continue;
										}
										string roleText = roleData.GetString("role");
										if (Enum.IsDefined(typeof(ClanRole), roleText))
										{
											clanRole = (ClanRole)Enum.Parse(typeof(ClanRole), roleText);
											// A ClanMaster role from the list is demoted to None,
											// so that only the owner holds that role.
											if (clanRole == ClanRole.ClanMaster)
											{
												clanRole = ClanRole.None;
											}
										}
									}
								}
								// A member with an empty id is skipped, but j still advances, so
								// the parallel lists stay aligned with members.
								if (!string.IsNullOrEmpty(memberId))
								{
									// Days of inactivity are the server time minus the player's
									// last activity, divided by MS_PER_DAY. With a MS_PER_DAY of
									// 86,400,000, a difference of 172,800,000 gives 2.0.
									float inactiveDays = (float)((time - playerActivity[j]) / MS_PER_DAY);
									clan.members.Add(new ClanMember(memberId, displayName, online, clanRole, playerFame[j], playerLevel[j], playerPower[j], playerIcon[j], inactiveDays, quarantine));
								}
							}
						}
						// The chat callback fires once per parsed CLAN team that has unseen
						// messages, and the static button flag is overwritten each time.
						if (hasUnseenMessages && unseenChatCallback != null)
						{
							unseenChatCallback.Invoke();
						}
						UIClanChatButton.unseenMessages = hasUnseenMessages;
					}
				}
			}
			if (callback != null)
			{
				callback.Invoke(clan, !response.HasErrors);
			}
		}
	}

	/// <summary>
	/// Holds the callback for a clan search list. Each clan carries only summary fields and blank
	/// members, so its member count can be shown.
	/// </summary>
	private sealed class ClanListRequest
	{
		internal Action<List<Clan>, bool> callback;

		internal void HandleClanListResponse(LogEventResponse response)
		{
			// The list starts empty, so the callback gets an empty list, not null, when there are
			// errors or no data.
			List<Clan> clans = new List<Clan>();
			if (!response.HasErrors)
			{
				GSData scriptData = response.ScriptData;
				if (scriptData != null)
				{
					GSData extraData = scriptData.GetGSData("extraData");
					List<GSData> joinRequests = scriptData.GetGSDataList("joinRequests");
					List<GSData> teams = scriptData.GetGSDataList("teams");
					if (teams != null)
					{
						// Collects the ids of teams this player asked to join less than one day
						// ago.
						List<string> pendingTeamIds = new List<string>();
						bool hasPendingRequests = false;
						if (joinRequests != null && joinRequests.Count > 0)
						{
							for (int i = 0; i < joinRequests.Count; i++)
							{
								GSData request = joinRequests[i];
								string requestTeamId = request.GetString("teamID");
								long requestTime = request.GetLong("time").Value;
								// Request times are milliseconds since the Unix epoch. A request
								// sent 30 hours ago gives 1.25 days and is not treated as pending.
								DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
								DateTime sentAt = epoch.AddMilliseconds(Convert.ToDouble(requestTime));
								float days = (float)(DateTime.UtcNow - sentAt).TotalDays;
								if (days < 1f)
								{
									pendingTeamIds.Add(requestTeamId);
									hasPendingRequests = true;
								}
							}
						}
						for (int t = 0; t < teams.Count; t++)
						{
							GSData rawTeam = teams[t];
							string teamType = rawTeam.GetString("teamType");
							GSData ownerTeam = rawTeam.GetGSData("owner");
							// Entries that are not clans, or that have no owner, are skipped.
							if (teamType != "CLAN" || ownerTeam == null)
							{
								continue;
							}
							string teamName = rawTeam.GetString("teamName");
							string teamId = rawTeam.GetString("teamId");
							string teamOwner = ownerTeam.GetString("id");
							string teamOwnerName = ownerTeam.GetString("displayName");
							// Teams with no entry in extraData are left out of the result
							// entirely.
							if (!extraData.ContainsKey(teamId))
							{
								continue;
							}
							GSData extraTeam = extraData.GetGSData(teamId);
							string teamDescription = extraTeam.GetString("description");
							string teamLanguage = extraTeam.GetString("language");
							bool isOpen = extraTeam.GetBoolean("isOpen").Value;
							string banner = extraTeam.GetString("banner");
							int minRank = extraTeam.GetInt("minRank") ?? 0;
							int totalPower = extraTeam.GetInt("totalPower") ?? 0;
							int totalRank = extraTeam.GetInt("totalRank") ?? 0;
							int memberCount = extraTeam.GetInt("memberCount") ?? 0;
							int xp = extraTeam.GetInt("xp") ?? 0;
							Clan c = new Clan(teamId, teamName, teamOwner, teamOwnerName, banner, teamDescription, teamLanguage, minRank, isOpen, totalRank, totalPower, 0, 0, ClanWarState.None, xp, 0, 0f, 0f, 0, 0, 0, 0);
							c.members = new List<ClanMember>();
							// The pending flag is set only on closed clans, because an open clan
							// has no join request waiting.
							if (hasPendingRequests && !c.isOpen && pendingTeamIds.Contains(teamId))
							{
								c.joinRequestPending = true;
							}
							// Adds memberCount empty ClanMember objects, so members.Count reports
							// the size without carrying player data.
							for (int l = 0; l < memberCount; l++)
							{
								c.members.Add(new ClanMember());
							}
							clans.Add(c);
						}
					}
				}
			}
			if (callback != null)
			{
				callback.Invoke(clans, !response.HasErrors);
			}
		}
	}

	/// <summary>
	/// Holds the callback for team lookups made with GetTeamResponse. Here the team list comes from
	/// BaseData and the per-team extras come from ScriptData.
	/// </summary>
	private sealed class TeamListRequest
	{
		internal Action<List<Clan>, bool> callback;

		/// <summary>
		/// When members are present, each clan gets fully parsed members with their roles;
		/// otherwise it gets blank placeholders. A "team" error of INVALID ends the method early.
		/// </summary>
		internal void HandlePrivateAvailable(GetTeamResponse response)
		{
			List<Clan> clans = new List<Clan>();
			if (!response.HasErrors)
			{
				if (response.ScriptData != null)
				{
					GSData extraData = response.ScriptData.GetGSData("extraData");
					List<GSData> teams = response.BaseData.GetGSDataList("teams");
					if (teams != null)
					{
						for (int i = 0; i < teams.Count; i++)
						{
							GSData rawTeam = teams[i];
							string teamType = rawTeam.GetString("teamType");
							if (teamType != "CLAN")
							{
								continue;
							}
							string teamName = rawTeam.GetString("teamName");
							string teamId = rawTeam.GetString("teamId");
							GSData ownerTeam = rawTeam.GetGSData("owner");
							List<GSData> members = rawTeam.GetGSDataList("members");
							string teamOwner = ownerTeam.GetString("id");
							string teamOwnerName = ownerTeam.GetString("displayName");
							if (!extraData.ContainsKey(teamId))
							{
								continue;
							}
							GSData extraTeam = extraData.GetGSData(teamId);
							string teamDescription = extraTeam.GetString("description");
							string teamLanguage = extraTeam.GetString("language");
							// A missing isOpen counts as open here, unlike ClanListRequest, where
							// the value is required.
							bool isOpen = extraTeam.GetBoolean("isOpen") != false;
							string banner = extraTeam.GetString("banner");
							int minRank = extraTeam.GetInt("minRank") ?? 0;
							int totalRank = extraTeam.GetInt("totalRank") ?? 0;
							int totalPower = extraTeam.GetInt("totalPower") ?? 0;
							int memberCount = extraTeam.GetInt("memberCount") ?? 0;
							int xp = extraTeam.GetInt("xp") ?? 0;
							int warWins = extraTeam.GetInt("warWins") ?? 0;
							int clanFame = extraTeam.GetInt("clanFame") ?? 0;
							List<GSData> roles = extraTeam.GetGSDataList("roles");
							Clan c = new Clan(teamId, teamName, teamOwner, teamOwnerName, banner, teamDescription, teamLanguage, minRank, isOpen, totalRank, totalPower, 0, 0, ClanWarState.None, xp, 0, 0f, 0f, 0, 0, warWins, clanFame);
							c.members = new List<ClanMember>();
							bool hasRoles = roles != null && roles.Count > 0;
							// With a members list, real members are built; without one,
							// memberCount blank placeholders are added instead.
							if (members != null)
							{
								for (int j = 0; j < members.Count; j++)
								{
									GSData rawMember = members[j];
									string memberId = rawMember.GetString("id");
									if (string.IsNullOrEmpty(memberId))
									{
										continue;
									}
									ClanMember c3 = new ClanMember();
									c3.id = memberId;
									c3.name = rawMember.GetString("displayName");
									bool? online = rawMember.GetBoolean("online");
									c3.online = online.HasValue && online.Value;
									GSData teamToPlayerData = rawMember.GetGSData("scriptData");
									if (teamToPlayerData != null)
									{
										c3.fame = teamToPlayerData.GetInt("fame") ?? 0;
										c3.level = teamToPlayerData.GetInt("level") ?? 0;
										bool? quarantine = teamToPlayerData.GetBoolean("quarantine");
										c3.quarantine = quarantine.HasValue && quarantine.Value;
										c3.power = teamToPlayerData.GetInt("playerPower") ?? 0;
										// A seasonIndex of -1 marks a missing value, which the
										// fame check below treats as an older season.
										int seasonIndex = teamToPlayerData.GetInt("seasonIndex") ?? -1;
										// The power of a quarantined member is capped at
										// ClanMember.CHEAT_POWER.
										if (c3.quarantine && c3.power > ClanMember.CHEAT_POWER)
										{
											c3.power = ClanMember.CHEAT_POWER;
										}
										// Fame from an older season is hidden as -1. For example,
										// with live season 5 and member season 4, fame becomes -1;
										// when the live seasonIndex is negative, fame is kept.
										if (GameFSM.liveData.seasonIndex >= 0 && GameFSM.liveData.seasonIndex > seasonIndex)
										{
											c3.fame = -1;
										}
									}
									if (c3.id == teamOwner)
									{
										c3.role = ClanRole.ClanMaster;
									}
									else if (hasRoles)
									{
										// Unlike GetClanRequest, the first matching entry ends the
										// scan, even if its role text is not a ClanRole name.
										for (int k = 0; k < roles.Count; k++)
										{
											GSData rolesData = roles[k];
											if (rolesData != null && rolesData.GetString("playerID") == c3.id)
											{
												string roleText = rolesData.GetString("role");
												if (Enum.IsDefined(typeof(ClanRole), roleText))
												{
													ClanRole clanRole = (ClanRole)Enum.Parse(typeof(ClanRole), roleText);
													if (clanRole == ClanRole.ClanMaster)
													{
														clanRole = ClanRole.None;
													}
													c3.role = clanRole;
												}
												break;
											}
										}
									}
									c.members.Add(c3);
								}
							}
							else
							{
								for (int l = 0; l < memberCount; l++)
								{
									c.members.Add(new ClanMember());
								}
							}
							clans.Add(c);
						}
					}
				}
			}
			else if (response.Errors.ContainsKey("team") && response.Errors.GetString("team") == "INVALID")
			{
				// An INVALID team error reports an empty list and false, then returns so the
				// callback is not invoked a second time below.
				if (callback != null)
				{
					callback.Invoke(clans, false);
				}
				return;
			}
			if (callback != null)
			{
				callback.Invoke(clans, !response.HasErrors);
			}
		}
	}

	/// <summary>
	/// teamId is the player's own clan id and must be set before the response arrives, so the
	/// player's row can be recognised.
	/// </summary>
	private sealed class ClanRankingRequest
	{
		internal string teamId;

		internal Action<List<Clan>, int, bool> callback;

		internal void HandleLeaderboardClanRanking(LeaderboardDataResponse_CLAN_RANKING response)
		{
			List<Clan> clanList = new List<Clan>();
			// Stays -1 when the response has errors.
			int clanPlayerRank = -1;
			bool playerClanOnPage = false;
			bool success = !response.HasErrors;
			if (success)
			{
				GSData extraData = response.ScriptData.GetGSData("extraData");
				List<GSData> datas = response.BaseData.GetGSDataList("data");
				int count = datas.Count;
				for (int i = 0; i < count; i++)
				{
					GSData rowData = datas[i];
					string rowTeamId = rowData.GetString("teamId");
					string teamName = rowData.GetString("teamName");
					int rank = rowData.GetInt("rank") ?? 0;
					int lastTotalFame = rowData.GetInt("LAST-totalFame") ?? 0;
					int lastXp = rowData.GetInt("LAST-xp") ?? 0;
					int totalPower = 0;
					string banner = string.Empty;
					// The default of 1 is only a placeholder; a row is added only when the cached
					// entry exists and has memberCount above 0.
					int memberCount = 1;
					bool useBlankMembersList = false;
					if (extraData != null)
					{
						GSData cachedTeam = extraData.GetGSData(rowTeamId);
						// A row is used only if its cached entry has all three keys. Otherwise it
						// is left out of clanList, although its rank can still be recorded below.
						if (cachedTeam != null && cachedTeam.ContainsKey("totalPower") && cachedTeam.ContainsKey("banner") && cachedTeam.ContainsKey("memberCount"))
						{
							totalPower = cachedTeam.GetInt("totalPower") ?? 0;
							banner = cachedTeam.GetString("banner");
							memberCount = cachedTeam.GetInt("memberCount") ?? 0;
							if (memberCount > 0)
							{
								useBlankMembersList = true;
							}
						}
					}
					// The player's rank is taken from its row even when that row is not added to
					// the list.
					if (rowTeamId == teamId)
					{
						clanPlayerRank = rank;
						playerClanOnPage = true;
					}
					if (useBlankMembersList)
					{
						// LAST-totalFame is passed in the argument position that the other
						// constructors fill with totalRank, and the leaderboard rank goes where
						// they pass 0.
						Clan clan = new Clan(rowTeamId, teamName, null, null, banner, null, null, 0, true, lastTotalFame, totalPower, rank, 0, ClanWarState.None, lastXp, 0, 0f, 0f, 0, 0, 0, 0);
						for (int j = 0; j < memberCount; j++)
						{
							clan.members.Add(new ClanMember());
						}
						clanList.Add(clan);
					}
				}
				// When the player's clan is not on this page, its rank comes from
				// playerTeamRanking (0 if absent), and Clan.Current is appended after the page
				// rows.
				if (!playerClanOnPage && extraData != null)
				{
					clanPlayerRank = extraData.GetInt("playerTeamRanking") ?? 0;
					if (Clan.Current != null)
					{
						clanList.Add(Clan.Current);
					}
				}
			}
			if (callback != null)
			{
				callback.Invoke(clanList, clanPlayerRank, success);
			}
		}
	}
}
