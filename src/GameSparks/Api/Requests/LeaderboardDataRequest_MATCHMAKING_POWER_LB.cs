/*
 * Builds a leaderboard data query for the MATCHMAKING_POWER_LB board and wraps the reply in that
 * board's typed response. The constructor stores the board's short code on the inherited request
 * object. The setters each add one named field and return the same instance, so they chain.
 * BuildResponse pairs the reply with the response type declared as the second generic argument.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_MATCHMAKING_POWER_LB : GSTypedRequest<LeaderboardDataRequest_MATCHMAKING_POWER_LB, LeaderboardDataResponse_MATCHMAKING_POWER_LB>
	{
		/// <summary>
		/// The request type string must stay "LeaderboardDataRequest"; the leaderboard itself is
		/// chosen by its short code.
		/// </summary>
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB () : base("LeaderboardDataRequest"){
			request.AddString("leaderboardShortCode", "MATCHMAKING_POWER_LB");
		}

		/// <summary>
		/// The returned type exposes Data, First and Last lists typed as MATCHMAKING_POWER_LB
		/// entries.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LeaderboardDataResponse_MATCHMAKING_POWER_LB (response);
		}
		
		/// <summary>
		/// No check is made here on the id's value before it is added.
		/// </summary>
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetChallengeInstanceId( string challengeInstanceId){
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetEntryCount( long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetFriendIds( List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetIncludeFirst( long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetIncludeLast( long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		/// <summary>
		/// Alongside challengeInstanceId, offset is one of the two setters this type has that the
		/// around-me requests lack.
		/// </summary>
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetOffset( long offset){
			request.AddNumber("offset", offset);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetSocial( bool social){
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetTeamIds( List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_MATCHMAKING_POWER_LB SetTeamTypes( List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
