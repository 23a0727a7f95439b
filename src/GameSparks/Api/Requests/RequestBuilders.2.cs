using System.Collections.Generic;
using GameSparks.Core;
namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Deathmatch top-list request; its reply is built as LeaderboardDataResponse_DEATHMATCH.
	/// </summary>
	public class LeaderboardDataRequest_DEATHMATCH : GSTypedRequest<LeaderboardDataRequest_DEATHMATCH, GameSparks.Api.Responses.LeaderboardDataResponse_DEATHMATCH>
	{
		/// <summary>
		/// The response type returned here has to agree with the generic argument, or the typed
		/// callback gets the wrong class.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LeaderboardDataResponse_DEATHMATCH(response);
		}

		/// <summary>
		/// Optional parameter. If passed in only the leaderboard data pertaining to the given challenge is returned.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			// Each setter adds one key and returns this for chaining.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// The amount of entries to return.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// Optional list of friends to be used when requesting social leaderboards
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// Determines whether to include the first score in the returned list or not.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetIncludeFirst(long includeFirst)
		{
			// Numeric flag sent unchanged, not a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
		/// Determines whether to include the last score in the returned list or not.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// The offset into the set of leaderboard entries that should be returned. Can be used for pagination.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetOffset(long offset)
		{
			// Combined with SetEntryCount for paging, for example offset 10 with count 10 asks for
			// the second page of ten.
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
		/// If true, leaderboard will only return social entries
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
		/// Optional list of teamIds to be used when requesting immediate divisions of that team
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// Optional list of teamTypes to be used when requesting divisions of that teamType
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	
	/// <summary>
	/// Deathmatch around-me request; no offset, as entries are centred on the current player.
	/// </summary>
	public class AroundMeLeaderboardRequest_DEATHMATCH : GSTypedRequest<AroundMeLeaderboardRequest_DEATHMATCH, GameSparks.Api.Responses.AroundMeLeaderboardResponse_DEATHMATCH>
	{
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.AroundMeLeaderboardResponse_DEATHMATCH(response);
		}
		
		/// <summary>
		/// The amount of entries to return before and after the users position.
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetEntryCount(long entryCount)
		{
			// Counted on both sides of the player, so 3 can yield up to 7 rows.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// Optional list of friends to be used when requesting social leaderboards
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
		/// Determines whether to include the first score in the returned list or not (regardless of whether the player is around it or not).
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
		/// Determines whether to include the last score in the returned list or not (regardless of whether the player is around it or not).
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// If true, leaderboard will only return social entries
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
		/// Optional list of teamIds to be used when requesting immediate divisions of that team
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// Optional list of teamTypes to be used when requesting divisions of that teamType
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
