/*
 * Builds an "AroundMeLeaderboardRequest" bound to the CLAN_MATCHMAKING leaderboard. The
 * constructor fixes the request type and the leaderboard short code. Optional setters add more
 * keys to the request data held by the base class, and BuildResponse turns the reply into this
 * leaderboard's own typed response. Each setter returns the same instance, so calls chain, e.g.
 * new AroundMeLeaderboardRequest_CLAN_MATCHMAKING().SetEntryCount(10).SetSocial(true) writes
 * entryCount and then social onto the one request object.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_CLAN_MATCHMAKING : GSTypedRequest<AroundMeLeaderboardRequest_CLAN_MATCHMAKING, AroundMeLeaderboardResponse_CLAN_MATCHMAKING>{

		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING() : 
				base("AroundMeLeaderboardRequest"){
			// The short code is written before any setter can run, so every instance targets
			// CLAN_MATCHMAKING without the caller naming it.
			request.AddString("leaderboardShortCode", "CLAN_MATCHMAKING");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw reply in AroundMeLeaderboardResponse_CLAN_MATCHMAKING, the response
			// type named in the base class's generic arguments.
			return new AroundMeLeaderboardResponse_CLAN_MATCHMAKING(response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetEntryCount(long entryCount)
		{
			// Stored as a number under "entryCount"; the long passes through unchanged, with no
			// range check here.
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_CLAN_MATCHMAKING SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
}
