/*
 * Gives typed access to a reply built by
 * AroundMeLeaderboardRequest_CLAN_RANKING_QUARANTINE.BuildResponse: three properties read the
 * "data", "first" and "last" object lists from the inherited response and wrap each row as a
 * _LeaderboardEntry_CLAN_RANKING_QUARANTINE.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;

namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_CLAN_RANKING_QUARANTINE : AroundMeLeaderboardResponse{
		public AroundMeLeaderboardResponse_CLAN_RANKING_QUARANTINE(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING_QUARANTINE> Data_CLAN_RANKING_QUARANTINE{
			// This getter keeps no cache, so each read asks for the list again and wraps it in a
			// new GSEnumerable.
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
