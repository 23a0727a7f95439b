/*
 * Gives a typed view of a leaderboard-data reply for CLAN_RANKING, with three properties that read
 * the "data", "first" and "last" object lists from the inherited response.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class LeaderboardDataResponse_CLAN_RANKING : LeaderboardDataResponse
	{

		public LeaderboardDataResponse_CLAN_RANKING(GSData data) : base(data){}
		/// <summary>
		/// Every access builds a fresh GSEnumerable that converts each GSData element into
		/// _LeaderboardEntry_CLAN_RANKING.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING> Data_CLAN_RANKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING>(response.GetObjectList("data"), (data) => new _LeaderboardEntry_CLAN_RANKING(data));}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING> First_CLAN_RANKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING>(response.GetObjectList("first"), (data) => new _LeaderboardEntry_CLAN_RANKING(data));}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_RANKING> Last_CLAN_RANKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_RANKING>(response.GetObjectList("last"), (data) => new _LeaderboardEntry_CLAN_RANKING(data));}
		}
	}
}
