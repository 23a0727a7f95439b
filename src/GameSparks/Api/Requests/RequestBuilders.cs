using System.Collections.Generic;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Typed leaderboard request whose response is built as LeaderboardDataResponse_CLAN_WARS, so
	/// entries expose the clan-war score fields.
	/// </summary>
	public class LeaderboardDataRequest_CLAN_WARS : GSTypedRequest<LeaderboardDataRequest_CLAN_WARS, GameSparks.Api.Responses.LeaderboardDataResponse_CLAN_WARS>
	{
		/// <summary>
		/// Called by the base request to turn the raw reply into this mode's typed response; the
		/// response type must match the generic argument above.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LeaderboardDataResponse_CLAN_WARS(response);
		}

		/// <summary>
		/// Optional parameter. If passed in only the leaderboard data pertaining to the given challenge is returned.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetChallengeInstanceId(string challengeInstanceId)
		{
			// Each setter writes one key into the request and returns this, so calls can be
			// chained before sending.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// The amount of entries to return.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetEntryCount(long entryCount)
		{
			// Sent as a number; the server decides how it treats zero or negative counts.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// Optional list of friends to be used when requesting social leaderboards
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// Determines whether to include the first score in the returned list or not.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetIncludeFirst(long includeFirst)
		{
			// Takes a long rather than a bool, so the value is passed through as a number as
			// given.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
		/// Determines whether to include the last score in the returned list or not.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// The offset into the set of leaderboard entries that should be returned. Can be used for pagination.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetOffset(long offset)
		{
			// Together with SetEntryCount this pages the board, for example offset 20 with count
			// 10 asks for the next ten entries after the first twenty.
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
		/// If true, leaderboard will only return social entries
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
		/// Optional list of teamIds to be used when requesting immediate divisions of that team
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetTeamIds(List<string> teamIds)
		{
			// Passing null or an empty list is forwarded as is; nothing here filters the list.
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// Optional list of teamTypes to be used when requesting divisions of that teamType
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
	/// <summary>
	/// Around-me variant: entries are taken relative to the current player, so there is no offset
	/// setter here.
	/// </summary>
	public class AroundMeLeaderboardRequest_CLAN_WARS : GSTypedRequest<AroundMeLeaderboardRequest_CLAN_WARS, GameSparks.Api.Responses.AroundMeLeaderboardResponse_CLAN_WARS>
	{
		/// <summary>
		/// Builds AroundMeLeaderboardResponse_CLAN_WARS so the same clan-war entry type is used as
		/// for the top-list request.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.AroundMeLeaderboardResponse_CLAN_WARS(response);
		}
		
		/// <summary>
		/// The amount of entries to return before and after the users position.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetEntryCount(long entryCount)
		{
			// Applies on each side of the player, so a count of 5 can return up to 11 rows
			// including the player.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// Optional list of friends to be used when requesting social leaderboards
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// Determines whether to include the first score in the returned list or not (regardless of whether the player is around it or not).
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetIncludeFirst(long includeFirst)
		{
			// Numeric flag, as in the data request, sent unchanged.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
		/// Determines whether to include the last score in the returned list or not (regardless of whether the player is around it or not).
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// If true, leaderboard will only return social entries
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
		/// Optional list of teamIds to be used when requesting immediate divisions of that team
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// Optional list of teamTypes to be used when requesting divisions of that teamType
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
