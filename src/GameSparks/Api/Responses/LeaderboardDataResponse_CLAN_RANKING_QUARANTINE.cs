/*
 * Wraps a leaderboard data reply so that its "data", "first" and "last" object lists come back as
 * _LeaderboardEntry_CLAN_RANKING_QUARANTINE rows, whose extra getters read the fields this
 * leaderboard stores; everything else comes from the LeaderboardDataResponse base through the
 * inherited response object.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;

namespace GameSparks.Api.Responses{
	public class LeaderboardDataResponse_CLAN_RANKING_QUARANTINE : LeaderboardDataResponse{
		public LeaderboardDataResponse_CLAN_RANKING_QUARANTINE(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE> Data_CLAN_RANKING_QUARANTINE{
			// The lambda converts each row and is handed to GSEnumerable, and a new enumerable is
			// built on every read of the property.
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE>(response.GetObjectList("data"), (data) => {return new _LeaderboardEntry_CLAN_RANKING_QUARANTINE(data);});}
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE> First_CLAN_RANKING_QUARANTINE{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE>(response.GetObjectList("first"), (data) => {return new _LeaderboardEntry_CLAN_RANKING_QUARANTINE(data);});}
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE> Last_CLAN_RANKING_QUARANTINE{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE>(response.GetObjectList("last"), (data) => {return new _LeaderboardEntry_CLAN_RANKING_QUARANTINE(data);});}
		}
		
	}
}
