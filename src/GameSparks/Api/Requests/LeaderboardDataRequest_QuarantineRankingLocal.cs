/*
 * Builds a paged leaderboard data query for the QuarantineRankingLocal board. The constructor sets
 * the service name and short code. The fluent setters then add optional fields one by one to the
 * inherited request and return the same object. BuildResponse wraps the raw reply in the
 * ranking-local data response, which reads entries carrying SCORE1, SCORE2 and COUNTRY.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_QuarantineRankingLocal : GSTypedRequest<LeaderboardDataRequest_QuarantineRankingLocal, LeaderboardDataResponse_QuarantineRankingLocal>
	{
		/// <summary>
		/// Writing the short code here, ahead of any setter, keeps each instance tied to the
		/// ranking-local board.
		/// </summary>
		public LeaderboardDataRequest_QuarantineRankingLocal() : 
				base("LeaderboardDataRequest"){
			request.AddString("leaderboardShortCode", "QuarantineRankingLocal");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response){
			return new LeaderboardDataResponse_QuarantineRankingLocal(response);
		}		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetChallengeInstanceId(string challengeInstanceId)
		{
			// Sent as a string field under challengeInstanceId, with no check in this class.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetOffset(long offset)
		{
			// offset is sent as a number next to entryCount. No bounds are enforced here, so a
			// negative offset reaches the request unchanged.
			request.AddNumber("offset", offset);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetSocial(bool social)
		{
			// Written as a boolean field whether the value is true or false.
			request.AddBoolean("social", social);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineRankingLocal SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
