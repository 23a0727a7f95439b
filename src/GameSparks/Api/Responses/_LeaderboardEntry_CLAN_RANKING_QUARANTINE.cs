/*
 * Adds getters that read two numeric fields of a leaderboard row from the inherited response data.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Responses{
	
	public class _LeaderboardEntry_CLAN_RANKING_QUARANTINE : LeaderboardDataResponse._LeaderboardData{
		public _LeaderboardEntry_CLAN_RANKING_QUARANTINE(GSData data) : base(data){
		}
		
		public long? LAST_totalFame{
			// The keys contain a hyphen, which a C# identifier can't hold, so the property names
			// use an underscore instead.
			get{return response.GetNumber("LAST-totalFame");}
		}
		
		public long? LAST_xp{
			get{return response.GetNumber("LAST-xp");}
		}
		
	}
}
