/*
 * Builds a leaderboard-data request fixed to the CLAN_RANKING_QUARANTINE leaderboard and wraps its
 * reply as LeaderboardDataResponse_CLAN_RANKING_QUARANTINE. After construction, callers chain
 * setters, each adding one named field to the inherited request object and returning the same
 * instance. None of the setters touches the short code, so the target board cannot be changed
 * through this class.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_CLAN_RANKING_QUARANTINE : GSTypedRequest<LeaderboardDataRequest_CLAN_RANKING_QUARANTINE,LeaderboardDataResponse_CLAN_RANKING_QUARANTINE>
	{
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE() : base("LeaderboardDataRequest")
		{
			// The short code is the only field the constructor adds, and every other field is
			// added only when its setter runs.
			request.AddString("leaderboardShortCode", "CLAN_RANKING_QUARANTINE");
		}
		
		/// <summary>
		/// Supplies the QUARANTINE-typed response for a raw GSObject reply.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_CLAN_RANKING_QUARANTINE(response);
		}
		
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
		/// List setters pass the caller's list straight to AddStringList, with no check for null or
		/// empty lists.
		/// </summary>
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING_QUARANTINE SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
