/*
 * Builds an around-me leaderboard query for the MATCHMAKING_POWER_LB board and wraps the reply in
 * that board's own response type. The constructor names the server operation and stores the short
 * code. Each Set method adds one field to the inherited request object and returns this same
 * instance, so calls can chain before the request is used.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB : GSTypedRequest<AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB, AroundMeLeaderboardResponse_MATCHMAKING_POWER_LB>
	{
		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB () : base("AroundMeLeaderboardRequest"){
			// The short code is fixed at construction, so no setter is offered for it.
			request.AddString("leaderboardShortCode", "MATCHMAKING_POWER_LB");
		}

		/// <summary>
		/// Returns the type named as the second generic argument above, so typed results stay in
		/// step with the class declaration.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new AroundMeLeaderboardResponse_MATCHMAKING_POWER_LB (response);
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetEntryCount( long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetFriendIds( List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetIncludeFirst( long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetIncludeLast( long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetSocial( bool social){
			request.AddBoolean("social", social);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetTeamIds( List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public AroundMeLeaderboardRequest_MATCHMAKING_POWER_LB SetTeamTypes( List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
