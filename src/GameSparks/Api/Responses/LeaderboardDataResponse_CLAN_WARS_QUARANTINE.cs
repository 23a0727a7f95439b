/*
 * Built by LeaderboardDataRequest_CLAN_WARS_QUARANTINE.BuildResponse, this subclass exposes the
 * reply's "data", "first" and "last" object lists as _LeaderboardEntry_CLAN_WARS_QUARANTINE rows,
 * so callers can read the five score fields without looking up keys by hand.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;

namespace GameSparks.Api.Responses{
	public class LeaderboardDataResponse_CLAN_WARS_QUARANTINE : LeaderboardDataResponse{
		public LeaderboardDataResponse_CLAN_WARS_QUARANTINE(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> Data_CLAN_WARS_QUARANTINE{
			// No state is kept here: every read asks the inherited response for the list again and
			// wraps it anew.
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("data"), (data) => {return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data);});}
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> First_CLAN_WARS_QUARANTINE{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("first"), (data) => {return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data);});}
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> Last_CLAN_WARS_QUARANTINE{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("last"), (data) => {return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data);});}
		}
		
	}
}
