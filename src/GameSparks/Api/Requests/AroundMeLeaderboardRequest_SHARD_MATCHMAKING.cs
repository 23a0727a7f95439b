/*
 * Builds an around-me leaderboard query for the SHARD_MATCHMAKING board and converts the reply
 * into that board's typed response. Construction stores the fixed short code. Every setter writes
 * one named field into the inherited request object and hands back the same instance for chaining,
 * and BuildResponse supplies the matching response wrapper.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_SHARD_MATCHMAKING : GSTypedRequest<AroundMeLeaderboardRequest_SHARD_MATCHMAKING, AroundMeLeaderboardResponse_SHARD_MATCHMAKING>
	{
		/// <summary>
		/// The server operation name is shared with the other around-me requests; the short code and
		/// the typed response differ.
		/// </summary>
		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING () : base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "SHARD_MATCHMAKING");
		}

		/// <summary>
		/// Wraps the raw GSObject reply so callers read entries through the SHARD_MATCHMAKING
		/// accessors.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new AroundMeLeaderboardResponse_SHARD_MATCHMAKING (response);
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetEntryCount( long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetFriendIds( List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetIncludeFirst( long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetIncludeLast( long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetSocial( bool social){
			request.AddBoolean("social", social);
			return this;
		}

		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetTeamIds( List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		/// <summary>
		/// The seven setters here lack the offset and challenge-instance fields that
		/// LeaderboardDataRequest_SHARD_MATCHMAKING accepts.
		/// </summary>
		public AroundMeLeaderboardRequest_SHARD_MATCHMAKING SetTeamTypes( List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
