/*
 * Builds a leaderboard data query for the SHARD_MATCHMAKING board and converts the reply into that
 * board's typed response. Construction fixes the short code. Each setter writes one named field
 * into the inherited request object and returns this instance for chaining.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_SHARD_MATCHMAKING : GSTypedRequest<LeaderboardDataRequest_SHARD_MATCHMAKING, LeaderboardDataResponse_SHARD_MATCHMAKING>
	{
		public LeaderboardDataRequest_SHARD_MATCHMAKING () : base("LeaderboardDataRequest"){
			// Added before any setter can run, so the board is set even if no other field is
			// supplied.
			request.AddString("leaderboardShortCode", "SHARD_MATCHMAKING");
		}

		/// <summary>
		/// Must agree with the response type in the class's generic arguments; both name the
		/// SHARD_MATCHMAKING response.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LeaderboardDataResponse_SHARD_MATCHMAKING (response);
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetChallengeInstanceId( string challengeInstanceId){
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetEntryCount( long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetFriendIds( List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetIncludeFirst( long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetIncludeLast( long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		/// <summary>
		/// Sent as a number field; offset and challengeInstanceId are the two setters absent from
		/// the around-me request for this board.
		/// </summary>
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetOffset( long offset){
			request.AddNumber("offset", offset);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetSocial( bool social){
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetTeamIds( List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_SHARD_MATCHMAKING SetTeamTypes( List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
