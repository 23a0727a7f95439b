using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	using System.Collections.Generic;
	
	/// <summary>
	/// Typed around-me request for the clan ranking board, each setter writes one key into the
	/// outgoing request and returns this so calls can be chained.
	/// </summary>
	public class AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE : GSTypedRequest<AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE, AroundMeLeaderboardResponse_CLAN_RANKING_QUARANTINE>
	{
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "CLAN_RANKING_QUARANTINE");
		}

		/// <summary>
		/// Override which creates our AroundMeLeaderboardResponse_CLAN_RANKING_QUARANTINE
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Without this override the SDK would hand back an untyped response, and the clan
			// ranking entry fields could not be read.
			return new AroundMeLeaderboardResponse_CLAN_RANKING_QUARANTINE(response);
		}

		
		/// <summary>
		/// How many entries to return per page.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetEntryCount(long entryCount)
		{
			// Calling a setter twice writes the same key again, so the last value set is the one
			// sent.
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		/// <summary>
		/// Restricts the leaderboard to players in the specified list of friends.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetFriendIds(List<string> friendIds)
		{
			// The list is added as given; the setter does no check for null or empty lists or for
			// duplicate ids.
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		/// <summary>
		/// Number of 'top' entries to include in the result
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetIncludeFirst(long includeFirst)
		{
			// Entries from the top of the board come back under "first", apart from the page under
			// "data".
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		/// <summary>
		/// Number of 'bottom' entries to include in the result
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetIncludeLast(long includeLast)
		{
			// Entries from the bottom of the board come back under "last", read through the Last_
			// property of the response.
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// True to return social leaderboard entries
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by the team id.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by team types.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
