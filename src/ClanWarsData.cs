/*
 * Keeps the client-side state of one clan war: the latest details received from the server, plus
 * the resources, XP and fame collected for winning. Incoming details go through
 * SetClanWarsDetails. It either adopts the passed object, overwrites the stored one in place, or
 * copies only the summary fields. It then mirrors the three reward values into winningResources.
 * Most queries return null or 0 when nothing is stored, but GetTeamData and GetScore read
 * serverDetails without checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class ClanWarsData
{
	/// <summary>
	/// Keyed by resource type. SetClanWarsDetails overwrites the three token entries, while
	/// AddWinningResources adds to existing totals.
	/// </summary>
	public Dictionary<ResourceTypes, int> winningResources = new Dictionary<ResourceTypes, int>();

	public int winningXp;

	public int winningFame;

	public ClanWarDetails serverDetails;

	public ClanWarState clanWarState;

	public DateTime clanWarsOrderDate;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsTheSameClanWars(ClanWarDetails _clanWarsDetail)
	{
		// Both flags start true, so if nothing is stored yet or either side lacks extraData, the
		// two wars count as the same.
		bool sameStart = true;
		bool sameOwner = true;
		if (serverDetails != null && serverDetails.extraData != null && _clanWarsDetail.extraData != null)
		{
			sameStart = serverDetails.extraData.warStartedAt == _clanWarsDetail.extraData.warStartedAt;
			// A null or empty stored owner id makes this false even when the incoming id is also
			// empty.
			sameOwner = !string.IsNullOrEmpty(serverDetails.extraData.ownerTeamId) && serverDetails.extraData.ownerTeamId == _clanWarsDetail.extraData.ownerTeamId;
		}
		if (sameStart)
		{
			return sameOwner;
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsCompatible(int _currentCompatibilityVersion)
	{
		// With nothing stored, any version counts as compatible; extraData itself is not
		// null-checked.
		return serverDetails == null || serverDetails.extraData.compatVersion == _currentCompatibilityVersion;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool HasExpired(DateTime _serverDateTime, float _clanWarDurationInHours)
	{
		if (serverDetails == null)
		{
			return false;
		}
		// Example: a war started at 10:00 with a duration of 24.5 hours expires once server time
		// passes 10:30 the next day. With nothing stored, it never expires.
		return serverDetails.extraData.warStartedAt.AddHours(_clanWarDurationInHours) < _serverDateTime;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetClanWarsDetails(ClanWarDetails _clanWarsDetails)
	{
		// A summary update copies only scores, timing, participation and rewards, and it writes
		// into serverDetails, so a detailed update must already have been stored.
		if (!_clanWarsDetails.isDetailed)
		{
			serverDetails.yourScore = _clanWarsDetails.yourScore;
			serverDetails.enemyScore = _clanWarsDetails.enemyScore;
			serverDetails.isDetailed = _clanWarsDetails.isDetailed;
			serverDetails.timeLeft = _clanWarsDetails.timeLeft;
			serverDetails.isParticipant = _clanWarsDetails.isParticipant;
			serverDetails.xp = _clanWarsDetails.xp;
			serverDetails.fame = _clanWarsDetails.fame;
			serverDetails.reward1 = _clanWarsDetails.reward1;
			serverDetails.reward2 = _clanWarsDetails.reward2;
			serverDetails.reward3 = _clanWarsDetails.reward3;
		}
		else if (serverDetails == null)
		{
			// The first detailed update is kept by reference, so later in-place writes also change
			// the caller's object.
			serverDetails = _clanWarsDetails;
		}
		else
		{
			// Later detailed updates are written field by field into the existing objects, so
			// stored extraData and arena instances stay the same; teams is replaced as a whole.
			serverDetails.enemyScore = _clanWarsDetails.enemyScore;
			serverDetails.extraData.clamp = _clanWarsDetails.extraData.clamp;
			serverDetails.extraData.compatVersion = _clanWarsDetails.extraData.compatVersion;
			serverDetails.extraData.deadZone = _clanWarsDetails.extraData.deadZone;
			serverDetails.extraData.lastEventEpoch = _clanWarsDetails.extraData.lastEventEpoch;
			serverDetails.extraData.ownerTeamId = _clanWarsDetails.extraData.ownerTeamId;
			serverDetails.extraData.teams = _clanWarsDetails.extraData.teams;
			serverDetails.extraData.tier = _clanWarsDetails.extraData.tier;
			serverDetails.extraData.warStartedAt = _clanWarsDetails.extraData.warStartedAt;
			serverDetails.extraData.yourXP = _clanWarsDetails.extraData.yourXP;
			serverDetails.extraData.yourFame = _clanWarsDetails.extraData.yourFame;
			serverDetails.isDetailed = _clanWarsDetails.isDetailed;
			serverDetails.timeLeft = _clanWarsDetails.timeLeft;
			serverDetails.yourScore = _clanWarsDetails.yourScore;
			serverDetails.isParticipant = _clanWarsDetails.isParticipant;
			serverDetails.xp = _clanWarsDetails.xp;
			serverDetails.fame = _clanWarsDetails.fame;
			serverDetails.reward1 = _clanWarsDetails.reward1;
			serverDetails.reward2 = _clanWarsDetails.reward2;
			serverDetails.reward3 = _clanWarsDetails.reward3;
			// Arenas are merged by index up to the shorter list. For example, 5 stored and 3
			// incoming arenas update indexes 0 to 2 and leave 3 and 4 unchanged; extra incoming
			// arenas are ignored.
			int arenaCount = serverDetails.extraData.arenas.Count;
			if (_clanWarsDetails.extraData.arenas.Count < arenaCount)
			{
				arenaCount = _clanWarsDetails.extraData.arenas.Count;
			}
			for (int i = 0; i < arenaCount; i++)
			{
				serverDetails.extraData.arenas[i].score = _clanWarsDetails.extraData.arenas[i].score;
				serverDetails.extraData.arenas[i].lastStateChange = _clanWarsDetails.extraData.arenas[i].lastStateChange;
				serverDetails.extraData.arenas[i].heat1 = _clanWarsDetails.extraData.arenas[i].heat1;
				serverDetails.extraData.arenas[i].heat2 = _clanWarsDetails.extraData.arenas[i].heat2;
			}
		}
		// Runs on every path, so the three token amounts always equal reward1 to reward3 of the
		// stored details.
		SetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, serverDetails.reward1);
		SetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_SILVER, serverDetails.reward2);
		SetWinningResources(ResourceTypes.TOKEN_MULTIPLAYER_GOLD, serverDetails.reward3);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ForceDownloadClanWarsDetails()
	{
		if (serverDetails != null)
		{
			// Zeroing the epoch makes GetLastEventSeen report 0 until the next detailed update.
			serverDetails.extraData.lastEventEpoch = 0L;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetLastEventSeen()
	{
		if (serverDetails != null)
		{
			// The long epoch is narrowed to int; 0 is also returned when nothing is stored.
			return (int)serverDetails.extraData.lastEventEpoch;
		}
		return 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ClanWarDetails.WarTeamData GetTeamData(bool _team1)
	{
		// teams[0] is returned for true and teams[1] for false; this requires stored details.
		return (!_team1) ? serverDetails.extraData.teams[1] : serverDetails.extraData.teams[0];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetCurrentWarTier()
	{
		if (serverDetails != null && serverDetails.extraData != null)
		{
			return serverDetails.extraData.tier;
		}
		return 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ClanWarDetails.WarArenaData GetArenaData(int _index)
	{
		ClanWarDetails.WarArenaData result = null;
		if (serverDetails != null && serverDetails.extraData != null)
		{
			// _index must lie within the stored arenas; without stored details the result is null.
			result = serverDetails.extraData.arenas[_index];
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetScore(bool _myTeam)
	{
		// True gives your score, false the enemy's; this requires stored details.
		return (!_myTeam) ? serverDetails.enemyScore : serverDetails.yourScore;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddWinningResources(ResourceTypes _resourceType, int _amount)
	{
		if (winningResources == null)
		{
			return;
		}
		// A missing key is seeded with 0 so the addition below works; a null dictionary makes the
		// call do nothing.
		if (!winningResources.ContainsKey(_resourceType))
		{
			winningResources.Add(_resourceType, 0);
		}
		winningResources[_resourceType] += _amount;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddWinningXP(int _xp)
	{
		int storedXp = winningXp;
		// Caps the total at 10. For example, stored 7 plus 5 adds only 3.
		if (storedXp + _xp > 10)
		{
			winningXp += 10 - storedXp;
		}
		else
		{
			winningXp += _xp;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetWinningXP()
	{
		return winningXp;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void AddWinningFame(int _fame)
	{
		int storedFame = winningFame;
		// Caps the total at 1300. For example, stored 1200 plus 250 adds only 100.
		if (storedFame + _fame > 1300)
		{
			winningFame += 1300 - storedFame;
		}
		else
		{
			winningFame += _fame;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetWinningFame()
	{
		return winningFame;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int GetWinningResources(ResourceTypes _resourceType)
	{
		int result = 0;
		// A null or empty dictionary, or a missing key, yields 0.
		if (winningResources == null || winningResources.Count <= 0)
		{
			return result;
		}
		if (winningResources.ContainsKey(_resourceType))
		{
			result = winningResources[_resourceType];
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetWinningResources(ResourceTypes key, int value)
	{
		// Replaces the amount rather than adding to it, unlike AddWinningResources.
		if (!winningResources.ContainsKey(key))
		{
			winningResources.Add(key, value);
		}
		else
		{
			winningResources[key] = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetClanWarOwnerTeamId()
	{
		string result = null;
		if (serverDetails != null && serverDetails.extraData != null)
		{
			result = serverDetails.extraData.ownerTeamId;
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetClanWarStartDateString()
	{
		string result = null;
		if (serverDetails == null || serverDetails.extraData == null)
		{
			return result;
		}
		// Formatted with the default DateTime.ToString, so the text follows the current culture.
		result = serverDetails.extraData.warStartedAt.ToString();
		return result;
	}
}
