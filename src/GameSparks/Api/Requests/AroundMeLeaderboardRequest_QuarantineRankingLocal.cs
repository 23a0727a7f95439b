/*
 * Sends an around-me leaderboard query fixed to the QuarantineRankingLocal board. The constructor
 * names the service and stamps the short code. The chained setters each add one named field to the
 * inherited request and hand back the same object. BuildResponse maps the reply to the
 * ranking-local response class, whose entries add a COUNTRY value to the two scores.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_QuarantineRankingLocal : GSTypedRequest<AroundMeLeaderboardRequest_QuarantineRankingLocal, AroundMeLeaderboardResponse_QuarantineRankingLocal>
	{
		/// <summary>
		/// Setting the short code inside the constructor binds the instance to this board before
		/// any setter runs.
		/// </summary>
		public AroundMeLeaderboardRequest_QuarantineRankingLocal() : 
				base("AroundMeLeaderboardRequest"){
			request.AddString("leaderboardShortCode", "QuarantineRankingLocal");
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response){
			return new AroundMeLeaderboardResponse_QuarantineRankingLocal(response);
		}		
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetEntryCount(long entryCount)
		{
			// entryCount is written as a number without validation in this class.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetIncludeFirst(long includeFirst)
		{
			// includeFirst and includeLast are sent as separate number fields, and each is sent
			// only if its setter is called.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetTeamIds(List<string> teamIds)
		{
			// teamIds and teamTypes are each passed through as string lists under their own keys.
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AroundMeLeaderboardRequest_QuarantineRankingLocal SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
