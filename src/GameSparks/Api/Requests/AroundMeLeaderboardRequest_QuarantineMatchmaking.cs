/*
 * Builds an around-me leaderboard query aimed at the QuarantineMatchmaking board, and tells the
 * shared request machinery how to type its reply. The constructor fixes the service name and short
 * code. Each setter writes one field into the inherited request object and returns the same
 * instance, so the calls can be chained in any order before sending. BuildResponse then wraps the
 * raw reply in this board's response class.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_QuarantineMatchmaking : GSTypedRequest<AroundMeLeaderboardRequest_QuarantineMatchmaking, AroundMeLeaderboardResponse_QuarantineMatchmaking>
	{
		/// <summary>
		/// The service name goes to the base constructor and the short code is written straight
		/// away, so every new instance already points at this board and no setter exists to change
		/// it.
		/// </summary>
		public AroundMeLeaderboardRequest_QuarantineMatchmaking() : 
				base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "QuarantineMatchmaking");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response){
			return new AroundMeLeaderboardResponse_QuarantineMatchmaking(response);
		}		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetEntryCount(long entryCount)
		{
			// Stored as a number field named entryCount; no range check is made here, so zero or a
			// negative value is passed on as given.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetFriendIds(List<string> friendIds)
		{
			// The list is handed to AddStringList under friendIds without being checked or
			// filtered here.
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetSocial(bool social)
		{
			// A boolean field, so false is written explicitly rather than left out.
			request.AddBoolean("social", social);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineMatchmaking SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
