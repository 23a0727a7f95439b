/*
 * Adds getters for five numeric score fields of a clan wars row, each reading one key from the
 * inherited response data.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Responses{
	
	public class _LeaderboardEntry_CLAN_WARS_QUARANTINE : LeaderboardDataResponse._LeaderboardData{
		public _LeaderboardEntry_CLAN_WARS_QUARANTINE(GSData data) : base(data){
		}
		
		public long? LAST_SCORE1{
			// Each property name mirrors its key with the hyphen turned into an underscore, so a
			// new field must copy its key exactly, hyphen included.
			get{return response.GetNumber("LAST-SCORE1");}
		}
		
		public long? MAX_SCORE2{
			get{return response.GetNumber("MAX-SCORE2");}
		}
		
		public long? LAST_SCORE3{
			get{return response.GetNumber("LAST-SCORE3");}
		}
		
		public long? LAST_SCORE4{
			get{return response.GetNumber("LAST-SCORE4");}
		}
		
		public long? LAST_SCORE5{
			get{return response.GetNumber("LAST-SCORE5");}
		}
		
	}
}
