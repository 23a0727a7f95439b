/*
 * Builds a leaderboard-data request whose short code starts as CLAN_RANKING and wraps its reply as
 * LeaderboardDataResponse_CLAN_RANKING. After construction, callers chain setters. Each setter
 * adds one named field to the inherited request object and returns this, so calls can be strung
 * together in one expression.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_CLAN_RANKING : GSTypedRequest<LeaderboardDataRequest_CLAN_RANKING,LeaderboardDataResponse_CLAN_RANKING>
	{
		public LeaderboardDataRequest_CLAN_RANKING() : base("LeaderboardDataRequest")
		{
			// This is the default target, and SetLeaderboardShortCode writes this same key.
			request.AddString("leaderboardShortCode", "CLAN_RANKING");
		}
		
		/// <summary>
		/// Override that turns a raw GSObject reply into the CLAN_RANKING-typed response.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_CLAN_RANKING(response);
		}
		
		public LeaderboardDataRequest_CLAN_RANKING SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
		/// Writes the key the constructor filled, but BuildResponse still returns the CLAN_RANKING
		/// response type whatever code is given here.
		/// </summary>
		public LeaderboardDataRequest_CLAN_RANKING SetLeaderboardShortCode(string leaderboardShortCode)
		{
			request.AddString("leaderboardShortCode", leaderboardShortCode);
			return this;
		}
		/// <summary>
		/// Numeric fields go through AddNumber as long, and offset, like the other numbers here, is
		/// passed on without any range check.
		/// </summary>
		public LeaderboardDataRequest_CLAN_RANKING SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_CLAN_RANKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
