using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	using System.Collections.Generic;
	
	/// <summary>
	/// Paged request for the clan wars board; unlike the around-me form it takes an offset and a
	/// challenge instance id.
	/// </summary>
	public class LeaderboardDataRequest_CLAN_WARS_QUARANTINE : GSTypedRequest<LeaderboardDataRequest_CLAN_WARS_QUARANTINE, LeaderboardDataResponse_CLAN_WARS_QUARANTINE>
	{
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE() : base("LeaderboardDataRequest")
		{
			request.AddString("leaderboardShortCode", "CLAN_WARS_QUARANTINE");
		}

		/// <summary>
		/// Override which creates our LeaderboardDataResponse_CLAN_WARS_QUARANTINE
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The typed response is what exposes the five clan wars score fields on each entry.
			return new LeaderboardDataResponse_CLAN_WARS_QUARANTINE(response);
		}

		/// <summary>
		/// Filters the leaderboard by the supplied challenge instance id.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetChallengeInstanceId(string challengeInstanceId)
		{
			// Only entries from the given challenge instance are returned; leave this unset to
			// read the whole board.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// How many entries to return per page.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetEntryCount(long entryCount)
		{
			// Works together with SetOffset to page through the board, for example an offset of 40
			// with 20 entries returns the third page.
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		/// <summary>
		/// Restricts the leaderboard to players in the specified list of friends.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetFriendIds(List<string> friendIds)
		{
			// The list is sent unchanged, and an empty list is sent as it stands rather than left
			// out.
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		/// <summary>
		/// Number of 'top' entries to include in the result
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		/// <summary>
		/// Number of 'bottom' entries to include in the result
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// Offset into dataset
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetOffset(long offset)
		{
			// The starting position in the ranking; it is independent of includeFirst and
			// includeLast.
			request.AddNumber("offset", offset);
			return this;
		}

		/// <summary>
		/// True to filter by the user's social network graph
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetSocial(bool social)
		{
			// The same "social" key as the around-me request, but here it filters by the user's
			// social graph.
			request.AddBoolean("social", social);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by the team id.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by team types.
		/// </summary>
		public LeaderboardDataRequest_CLAN_WARS_QUARANTINE SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
