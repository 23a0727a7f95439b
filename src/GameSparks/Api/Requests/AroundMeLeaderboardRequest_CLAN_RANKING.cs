/*
 * Builds an around-me leaderboard request bound to the CLAN_RANKING leaderboard and maps its reply
 * to AroundMeLeaderboardResponse_CLAN_RANKING. The constructor fixes the request type and the
 * short code. Callers then chain setters, each of which writes one named field into the inherited
 * request object and returns the same instance.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_CLAN_RANKING : GSTypedRequest<AroundMeLeaderboardRequest_CLAN_RANKING,AroundMeLeaderboardResponse_CLAN_RANKING>
	{
		public AroundMeLeaderboardRequest_CLAN_RANKING() : base("AroundMeLeaderboardRequest")
		{
			// The short code is set here and no setter below changes it, so every instance targets
			// CLAN_RANKING.
			request.AddString("leaderboardShortCode", "CLAN_RANKING");
		}
		
		/// <summary>
		/// Wraps the raw GSObject reply so callers get CLAN_RANKING-typed entry lists.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_CLAN_RANKING(response);
		}
		
		public AroundMeLeaderboardRequest_CLAN_RANKING SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_CLAN_RANKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
