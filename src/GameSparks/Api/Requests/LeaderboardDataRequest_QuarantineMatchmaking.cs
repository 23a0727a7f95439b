/*
 * Builds a paged leaderboard data query for the QuarantineMatchmaking board. The constructor binds
 * the service name and short code. Setters add paging, filter and challenge fields to the
 * inherited request and return the same object for chaining. Compared with the around-me request,
 * this one adds an offset and a challenge instance id. BuildResponse wraps the reply in the
 * matchmaking data response, whose entries expose SCORE1 and SCORE2.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Page request for the matchmaking board. It uses the same service name as the ranking-local
	/// request and differs in its short code and the response type it builds.
	/// </summary>
	public class LeaderboardDataRequest_QuarantineMatchmaking : GSTypedRequest<LeaderboardDataRequest_QuarantineMatchmaking, LeaderboardDataResponse_QuarantineMatchmaking>
	{
		/// <summary>
		/// Every instance starts with leaderboardShortCode already set, so a caller only adds the
		/// optional fields.
		/// </summary>
		public LeaderboardDataRequest_QuarantineMatchmaking() : 
				base("LeaderboardDataRequest"){
			request.AddString("leaderboardShortCode", "QuarantineMatchmaking");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response){
			return new LeaderboardDataResponse_QuarantineMatchmaking(response);
		}		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetChallengeInstanceId(string challengeInstanceId)
		{
			// Written as a plain string field; a null or empty id is not rejected in this class.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetEntryCount(long entryCount)
		{
			// entryCount and offset are separate number fields. For example, a count of 10 with an
			// offset of 20 sends both values unchanged, and no check is made here that either is
			// positive.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetOffset(long offset)
		{
			// Because the setter returns this, it can be chained after SetEntryCount to describe
			// one page in a single expression.
			request.AddNumber("offset", offset);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetSocial(bool social)
		{
			// The flag is always written as a boolean field, whether true or false.
			request.AddBoolean("social", social);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetTeamIds(List<string> teamIds)
		{
			// The team lists are passed through as given under teamIds and teamTypes.
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_QuarantineMatchmaking SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
