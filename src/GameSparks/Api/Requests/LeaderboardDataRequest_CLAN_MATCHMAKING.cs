/*
 * Builds a "LeaderboardDataRequest" fixed to the CLAN_MATCHMAKING leaderboard and maps its reply
 * to LeaderboardDataResponse_CLAN_MATCHMAKING. The constructor writes the request type and the
 * short code. Each optional setter writes one key into the base class's request data and returns
 * the same instance for chaining. It carries the same keys as the around-me request for this
 * leaderboard, plus challengeInstanceId and offset.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_CLAN_MATCHMAKING : GSTypedRequest<LeaderboardDataRequest_CLAN_MATCHMAKING, LeaderboardDataResponse_CLAN_MATCHMAKING>{

		public LeaderboardDataRequest_CLAN_MATCHMAKING() : 
				base("LeaderboardDataRequest"){
			// Written in the constructor, so no caller can send this request without the
			// CLAN_MATCHMAKING short code.
			request.AddString("leaderboardShortCode", "CLAN_MATCHMAKING");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The GSObject is passed straight to the typed response, unlike the log-event
			// requests, which cast it to GSData first.
			return new LeaderboardDataResponse_CLAN_MATCHMAKING(response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetChallengeInstanceId(string challengeInstanceId)
		{
			// Adds a string key; the value is passed on as given, with no null or empty check in
			// this method.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetOffset(long offset)
		{
			// Apart from challengeInstanceId, offset is the one key this request has that the
			// around-me request lacks; it is stored as a number, like entryCount.
			request.AddNumber("offset", offset);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LeaderboardDataRequest_CLAN_MATCHMAKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
