/*
 * Holds one clan's data together with static state for the player's own clan. Assigning Current
 * finds the player's member entry by user id, copies the banner and clan name into the city view
 * and the game data, and caches HasClan. GetMyClan assigns Current from the server reply. The
 * other static actions send the current team id and member ids to GFFOnlineManager and report back
 * through callbacks. When the master leaves, LeaveClan picks a successor through
 * GetNextClanMasterID. Level helpers delegate to the clan experience module, and the GSData
 * constructor builds a Clan from a team record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using GameSparks.Core;

public class Clan
{
	public static Clan Current
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return Clan.current;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			// currentMember is reassigned only when a member id equals the user id; if none
			// matches, the previous entry is kept.
			Clan.current = value;
			if (Clan.current != null)
			{
				string userId = GameFSM.userSaveGame.user.GetUserId(false);
				for (int i = 0; i < Clan.current.members.Count; i++)
				{
					if (Clan.current.members[i].id == userId)
					{
						Clan.currentMember = Clan.current.members[i];
						break;
					}
				}
				// The city view is updated only when a CityManager instance exists, while the game
				// data copy is written either way.
				if (CityManager.Instance != null)
				{
					CityManager.Instance.SetBannerBase64(Clan.current.bannerBase64);
				}
				GameFSM.gameData.bannerBase64 = Clan.current.bannerBase64;
				GameFSM.gameData.clanName = Clan.current.teamName;
			}
			else
			{
				// Clearing the clan empties the member entry, banner and name together, so nothing
				// from the old clan lingers.
				Clan.currentMember = null;
				if (CityManager.Instance != null)
				{
					CityManager.Instance.SetBannerBase64(string.Empty);
				}
				GameFSM.gameData.bannerBase64 = string.Empty;
				GameFSM.gameData.clanName = string.Empty;
			}
			// hasClan caches the result of the last assignment, so HasClan reflects only what went
			// through this setter.
			Clan.hasClan = (Clan.current != null);
		}
	}

	public static ClanMember CurrentMember
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return Clan.currentMember;
		}
	}

	public static bool RequestRunning
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return Clan.requestRunning;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			Clan.requestRunning = value;
		}
	}

	public static bool HasClan
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return Clan.hasClan;
		}
	}

	/// <summary>
	/// The threshold is inclusive: a totalFame of exactly ENDGAME_FAME counts, and one point less
	/// does not.
	/// </summary>
	public bool IsEndgameClan
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return this.totalFame >= ENDGAME_FAME;
		}
	}

	/// <summary>
	/// Returns null for a clan of one member or fewer. Otherwise it picks among non-master members
	/// by highest role, then fame, then power. The first pass considers only members whose
	/// quarantine flag equals the master's (false when no member is ClanMaster). The second pass
	/// runs only if the first found nobody, and it ignores quarantine. Because the power test runs
	/// when fame is not higher, same-role A (fame 10, power 5) followed by B (fame 8, power 9) ends
	/// with B chosen, bestFame 10 and bestPower 9.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string GetNextClanMasterID(Clan clan)
	{
		int clanSize = clan.members.Count;
		string nextMasterId = null;
		if (clanSize <= 1)
		{
			return nextMasterId;
		}
		ClanRole clanRole = ClanRole.None;
		int bestFame = -1;
		int bestPower = -1;
		bool masterQuarantine = false;
		ClanMember clanMember = null;
		for (int h = 0; h < clanSize; h++)
		{
			clanMember = clan.members[h];
			if (clanMember.role == ClanRole.ClanMaster)
			{
				masterQuarantine = clanMember.quarantine;
				break;
			}
		}
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < clanSize; j++)
			{
				clanMember = clan.members[j];
				if (clanMember.role != ClanRole.ClanMaster)
				{
					if (clanMember.quarantine == masterQuarantine)
					{
						// The role check is strict, so ties keep the earlier pick. A later member
						// wins on fame or power only within the same role.
						if (clanMember.role > clanRole)
						{
							clanRole = clanMember.role;
							bestFame = clanMember.fame;
							bestPower = clanMember.power;
							nextMasterId = clanMember.id;
						}
						else if (clanMember.role == clanRole && clanMember.fame > bestFame)
						{
							bestFame = clanMember.fame;
							bestPower = clanMember.power;
							nextMasterId = clanMember.id;
						}
						else if (clanMember.role == clanRole && clanMember.power > bestPower)
						{
							bestPower = clanMember.power;
							nextMasterId = clanMember.id;
						}
					}
				}
			}
		}
		if (!string.IsNullOrEmpty(nextMasterId))
		{
			return nextMasterId;
		}
		for (int k = 0; k < 3; k++)
		{
			for (int l = 0; l < clanSize; l++)
			{
				clanMember = clan.members[l];
				if (clanMember.role != ClanRole.ClanMaster)
				{
					if (clanMember.role > clanRole)
					{
						clanRole = clanMember.role;
						bestFame = clanMember.fame;
						bestPower = clanMember.power;
						nextMasterId = clanMember.id;
					}
					else if (clanMember.role == clanRole && clanMember.fame > bestFame)
					{
						bestFame = clanMember.fame;
						bestPower = clanMember.power;
						nextMasterId = clanMember.id;
					}
					else if (clanMember.role == clanRole && clanMember.power > bestPower)
					{
						bestPower = clanMember.power;
						nextMasterId = clanMember.id;
					}
				}
			}
		}
		return nextMasterId;
	}

	/// <summary>
	/// Looks up the experience the module requires for the level after the one _xp has reached,
	/// then truncates it to int.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int GetNextLevelExp(int _xp)
	{
		int level = Clan.CalculateLevel(_xp);
		return (int)GameFSM.Instance.prefabs.clanExperienceModule.GetNeededExpToLevelUp(level + 1);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int GetCurrentLevelExp(int _xp)
	{
		return (int)GameFSM.Instance.prefabs.clanExperienceModule.GetCurrentLevelExp(_xp);
	}

	/// <summary>
	/// The level helpers hold no state of their own: each forwards _xp to the clan experience
	/// module on the game prefabs.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int CalculateLevel(int _xp)
	{
		return GameFSM.Instance.prefabs.clanExperienceModule.GetLevel(_xp, false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static float PercentageOfExpOfLevel(int _xp)
	{
		return GameFSM.Instance.prefabs.clanExperienceModule.GetLevelProgress(_xp);
	}

	/// <summary>
	/// Builds a multi-line debug dump. The member count is printed against MAX_MEMBERS, activity
	/// and longitude use one-decimal N1 formatting, and nextWar is printed as day/month/year with a
	/// 24-hour clock.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[Clan] ");
		stringBuilder.Append(this.teamName);
		stringBuilder.Append(" -- ");
		stringBuilder.Append(this.teamId);
		stringBuilder.Append("\nMembers (");
		stringBuilder.Append(this.members.Count.ToString());
		stringBuilder.Append(" / ");
		stringBuilder.Append(MAX_MEMBERS.ToString());
		stringBuilder.Append(")");
		int count = this.members.Count;
		if (count > 0)
		{
			stringBuilder.Append("\n----------------");
			for (int i = 0; i < count; i++)
			{
				stringBuilder.Append("\n");
				stringBuilder.Append(this.members[i].ToString());
			}
			stringBuilder.Append("\n----------------");
		}
		stringBuilder.Append("\nTotal Rank: ");
		stringBuilder.Append(this.totalFame);
		stringBuilder.Append("\nTotal Power: ");
		stringBuilder.Append(this.totalPower);
		stringBuilder.Append("\nTotal Prestige: ");
		stringBuilder.Append(this.totalPrestige);
		stringBuilder.Append("\nMin. Rank: ");
		stringBuilder.Append(this.minFame);
		stringBuilder.Append("\nIs Open: ");
		stringBuilder.Append(this.isOpen);
		stringBuilder.Append("\nLanguage: ");
		stringBuilder.Append(this.language);
		stringBuilder.Append("\nBanner: ");
		stringBuilder.Append(this.bannerBase64);
		stringBuilder.Append("\nDesciption: ");
		stringBuilder.Append(this.description);
		stringBuilder.Append("\nOwner: ");
		stringBuilder.Append(this.ownerId);
		stringBuilder.Append("\nClan War State: ");
		stringBuilder.Append(this.clanWarState.ToString());
		stringBuilder.Append("\nXP: ");
		stringBuilder.Append(this.xp.ToString());
		stringBuilder.Append("\nLevel: ");
		stringBuilder.Append(this.level.ToString());
		stringBuilder.Append("\nActivity: ");
		stringBuilder.Append(this.activity.ToString("N1"));
		stringBuilder.Append("\nLongitude: ");
		stringBuilder.Append(this.longitude.ToString("N1"));
		stringBuilder.Append("\nMatchmaking Power: ");
		stringBuilder.Append(this.matchmakingPower.ToString());
		stringBuilder.Append("\nWeighted Power: ");
		stringBuilder.Append(this.weightedPower.ToString());
		stringBuilder.Append("\nClan War Fame: ");
		stringBuilder.Append(this.clanWarFame.ToString());
		stringBuilder.Append("\nNext War: ");
		stringBuilder.Append(this.nextWar.ToString("dd/MM/yyyy HH:mm:ss"));
		stringBuilder.Append("\nQuarantine: ");
		stringBuilder.Append(this.quarantine.ToString());
		stringBuilder.Append("\n");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Maps the server's error text to one of the CLAN_*_ERROR keys by substring, checked in the
	/// order shown, so text matching several gets the first. Unmatched text gives an empty key, and
	/// the success flag passes through unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void JoinClan(Clan _clanData, Action<bool, string> _callback)
	{
		GFFOnlineManager.Instance.JoinClan(_clanData.teamId, delegate(bool _success, string _errors)
		{
			string errorKey = string.Empty;
			if (_errors.Contains("MAX_MEMBERS_REACHED"))
			{
				errorKey = Clan.CLAN_MAX_MEMBERS_REACHED_ERROR;
			}
			else if (_errors.Contains("MAX_MEMBERSHIP_REACHED"))
			{
				errorKey = Clan.CLAN_MAX_MEMBERSHIP_ERROR;
			}
			else if (_errors.Contains("INVALID"))
			{
				errorKey = Clan.CLAN_DOES_NOT_EXIST_ERROR;
			}
			_callback.Invoke(_success, errorKey);
		});
	}

	/// <summary>
	/// Does nothing without a current clan and member entry. A clan master hands the clan to the
	/// successor from GetNextClanMasterID, or drops the clan if there is none; any other member
	/// simply leaves. In every branch the callback runs only on success. Current is not cleared
	/// here.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void LeaveClan(Action<bool> _callback)
	{
		if (Clan.Current != null && Clan.CurrentMember != null)
		{
			if (Clan.CurrentMember.role == ClanRole.ClanMaster)
			{
				string nextClanMasterID = Clan.GetNextClanMasterID(Clan.Current);
				if (!string.IsNullOrEmpty(nextClanMasterID))
				{
					GFFOnlineManager.Instance.MigrateClanMaster(Clan.Current.teamId, nextClanMasterID, true, delegate(bool success)
					{
						if (success)
						{
							_callback.Invoke(success);
						}
					});
				}
				else
				{
					GFFOnlineManager.Instance.DropClan(Clan.Current.teamId, delegate(bool success)
					{
						if (success)
						{
							_callback.Invoke(success);
						}
					});
				}
			}
			else
			{
				GFFOnlineManager.Instance.LeaveClan(Clan.Current.teamId, delegate(bool success)
				{
					if (success)
					{
						_callback.Invoke(success);
					}
				});
			}
		}
	}

	/// <summary>
	/// Uses Current's teamId, so a current clan must be set before calling.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void KickClanMember(ClanMember _memberData, Action<bool> _callback)
	{
		GFFOnlineManager.Instance.KickPlayerFromClan(Clan.Current.teamId, _memberData.id, delegate(bool success)
		{
			_callback.Invoke(success);
		});
	}

	/// <summary>
	/// Only a clan master can promote, and always to General. For any other caller the role stays
	/// None, so nothing is sent and the callback never runs.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void PromoteClanMember(ClanMember _memberData, Action<bool> _callback)
	{
		ClanRole role = ClanRole.None;
		switch (Clan.CurrentMember.role)
		{
		case ClanRole.ClanMaster:
			role = ClanRole.General;
			break;
		}
		if (role != ClanRole.None)
		{
			GFFOnlineManager.Instance.SetClanRole(Clan.Current.teamId, _memberData.id, role, delegate(bool success)
			{
				_callback.Invoke(success);
			});
		}
	}

	/// <summary>
	/// Demotion always sets the role to None, whatever the member's current role is.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void DemoteClanMember(ClanMember _memberData, Action<bool> _callback)
	{
		GFFOnlineManager.Instance.SetClanRole(Clan.Current.teamId, _memberData.id, ClanRole.None, delegate(bool success)
		{
			_callback.Invoke(success);
		});
	}

	/// <summary>
	/// Sends the current clan's lastEvent, or 0 without a clan. On success the reply is assigned
	/// through the Current setter, so a null reply clears the clan. The callback receives the flag
	/// in either case.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void GetMyClan(Action<bool> _callback)
	{
		long lastClanEventTimestamp = (!Clan.HasClan) ? 0L : Clan.Current.lastEvent;
		GFFOnlineManager.Instance.GetMyClan(lastClanEventTimestamp, delegate(Clan clan, bool success)
		{
			if (success)
			{
				Clan.Current = clan;
			}
			_callback.Invoke(success);
		});
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void GetClanByID(string _teamId, Action<List<Clan>, bool> _callback)
	{
		GFFOnlineManager.Instance.FindClanById(_teamId, _callback);
	}

	/// <summary>
	/// Returns the stored level, which Refresh sets; it is not recomputed from xp here.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int GetLevel()
	{
		if (!Clan.HasClan)
		{
			return 0;
		}
		return Clan.current.level;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Refresh()
	{
		this.level = Clan.CalculateLevel(this.xp);
	}

	/// <summary>
	/// These keys are what JoinClan reports instead of the raw server error text.
	/// </summary>
	public const string CLAN_MAX_MEMBERS_REACHED_ERROR = "_CLAN_MAX_MEMBERS_REACHED_ERROR";

	public const string CLAN_MAX_MEMBERSHIP_ERROR = "_CLAN_MAX_MEMBERSHIP_ERROR";

	public const string CLAN_DOES_NOT_EXIST_ERROR = "_CLAN_DOES_NOT_EXIST_ERROR";

	/// <summary>
	/// ToString shows this as the member cap.
	/// </summary>
	public const int MAX_MEMBERS = 50;

	/// <summary>
	/// The threshold used by IsEndgameClan.
	/// </summary>
	public const int ENDGAME_FAME = 100000;

	public const int HOURS_TO_REQUEST = 10;

	public string teamId;

	public string teamName;

	public string ownerId;

	public string ownerName;

	public List<ClanMember> members;

	public string bannerBase64;

	public string description;

	public string language;

	public int minFame;

	public bool isOpen;

	public int totalFame;

	public int totalPower;

	public int totalPrestige;

	public int leaderboardRank;

	public bool joinRequestPending;

	public ClanWarState clanWarState;

	public int xp;

	public int level;

	public float activity;

	public float longitude;

	public int matchmakingPower;

	public int weightedPower;

	public int clanBattlesWins;

	public int clanWarFame;

	/// <summary>
	/// GetMyClan sends this to the server as the last clan event timestamp.
	/// </summary>
	public long lastEvent;

	public bool quarantine;

	public DateTime nextWar;

	/// <summary>
	/// Filled from members.Count only by the GSData constructor; the other constructors leave it at
	/// 0.
	/// </summary>
	public int memberCount;

	public int role;

	public bool was_kicked;

	public List<EventLog> clanEventLogs;

	/// <summary>
	/// Both constructors create the members list, so members is non-null after construction.
	/// </summary>
	public Clan()
	{
		members = new List<ClanMember>();
	}

	/// <summary>
	/// Members start empty, and memberCount, lastEvent, quarantine and nextWar keep their defaults.
	/// </summary>
	public Clan(string _teamId, string _teamName, string _ownerId, string _ownerName, string _bannerBase64, string _description, string _language, int _minFame, bool _isOpen, int _totalFame, int _totalPower, int _leaderboardRank, int _totalPrestige, ClanWarState _clanWarState, int _xp, int _level, float _activity, float _longitude, int _matchmakingPower, int _weightedPower, int _clanBattlesWins, int _clanWarFame)
	{
		teamId = _teamId;
		teamName = _teamName;
		ownerId = _ownerId;
		ownerName = _ownerName;
		members = new List<ClanMember>();
		bannerBase64 = _bannerBase64;
		description = _description;
		language = _language;
		minFame = _minFame;
		isOpen = _isOpen;
		totalFame = _totalFame;
		totalPower = _totalPower;
		leaderboardRank = _leaderboardRank;
		totalPrestige = _totalPrestige;
		clanWarState = _clanWarState;
		xp = _xp;
		level = _level;
		activity = _activity;
		longitude = _longitude;
		matchmakingPower = _matchmakingPower;
		weightedPower = _weightedPower;
		clanBattlesWins = _clanBattlesWins;
		clanWarFame = _clanWarFame;
	}

	/// <summary>
	/// Reads a GameSparks team: its id, name, owner and members (the owner is the clan master, a member's "role"
	/// names another ClanRole), and the clan's data under the names the service gives them (banner, description,
	/// language, minRank, isOpen, totalRank, totalPower, xp; a member's fame, level and power). The level is the xp's.
	/// </summary>
	public Clan(GSData _team) : this()
	{
		// A null team yields a Clan whose only set field is the empty members list.
		if (_team == null)
		{
			return;
		}
		teamId = _team.GetString("teamId");
		teamName = _team.GetString("teamName");
		GSData owner = _team.GetGSData("owner");
		if (owner != null)
		{
			ownerId = owner.GetString("id");
			ownerName = owner.GetString("displayName");
		}
		List<GSData> teamMembers = _team.GetGSDataList("members");
		if (teamMembers != null)
		{
			foreach (GSData member in teamMembers)
			{
				string id = member.GetString("id");
				ClanRole memberRole = ClanRole.None;
				// Matching the owner id makes a member ClanMaster whatever its "role" key says.
				// Enum.Parse is case-sensitive and throws for a name that ClanRole does not
				// define.
				if (id == ownerId)
				{
					memberRole = ClanRole.ClanMaster;
				}
				else if (member.ContainsKey("role"))
				{
					memberRole = (ClanRole)Enum.Parse(typeof(ClanRole), member.GetString("role"));
				}
				// A missing online, fame, level or power value becomes false or 0; the last three
				// arguments are fixed at 0, 0f and false.
				members.Add(new ClanMember(id, member.GetString("displayName"), member.GetBoolean("online") ?? false, memberRole, member.GetInt("fame") ?? 0, member.GetInt("level") ?? 0, member.GetInt("power") ?? 0, 0, 0f, false));
			}
		}
		memberCount = members.Count;
		bannerBase64 = _team.GetString("banner");
		description = _team.GetString("description");
		language = _team.GetString("language");
		minFame = _team.GetInt("minRank") ?? 0;
		isOpen = _team.GetBoolean("isOpen") ?? false;
		totalFame = _team.GetInt("totalRank") ?? 0;
		totalPower = _team.GetInt("totalPower") ?? 0;
		xp = _team.GetInt("xp") ?? 0;
		// A missing clanWarState maps to the enum's 0 value.
		clanWarState = (ClanWarState)(_team.GetInt("clanWarState") ?? 0);
		// The level comes from xp via Refresh, so any level field in the team data is not read.
		Refresh();
	}

	/// <summary>
	/// These static fields back the properties and are shared by every instance; current,
	/// currentMember and hasClan change only through the Current setter.
	/// </summary>
	private static Clan current;

	private static ClanMember currentMember;

	private static bool requestRunning;

	private static bool hasClan;
}
