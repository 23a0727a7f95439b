using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	using System.Collections.Generic;
	
	/// <summary>
	/// Around-me request for the clan wars board; it takes no offset because the page is centred on
	/// the player.
	/// </summary>
	public class AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE : GSTypedRequest<AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE, AroundMeLeaderboardResponse_CLAN_WARS_QUARANTINE>
	{
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "CLAN_WARS_QUARANTINE");
		}

		/// <summary>
		/// Override which creates our AroundMeLeaderboardResponse_CLAN_WARS_QUARANTINE
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Builds the typed response so callers can read the clan wars score fields.
			return new AroundMeLeaderboardResponse_CLAN_WARS_QUARANTINE(response);
		}

		
		/// <summary>
		/// How many entries to return per page.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetEntryCount(long entryCount)
		{
			// Sets how many entries come back around the player's own position.
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		/// <summary>
		/// Restricts the leaderboard to players in the specified list of friends.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetFriendIds(List<string> friendIds)
		{
			// Ids are sent as given, in order, with no check on their content.
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		/// <summary>
		/// Number of 'top' entries to include in the result
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetIncludeFirst(long includeFirst)
		{
			// The top entries come back under "first", separate from the page around the player.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		/// <summary>
		/// Number of 'bottom' entries to include in the result
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetIncludeLast(long includeLast)
		{
			// The bottom entries come back under "last", separate from the page around the player.
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// True to return social leaderboard entries
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by the team id.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		/// <summary>
		/// Filters the leaderboard by team types.
		/// </summary>
		public AroundMeLeaderboardRequest_CLAN_WARS_QUARANTINE SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
