/*
 * Gives a typed view of an around-me leaderboard reply for CLAN_RANKING. Each of its three
 * properties reads one object list from the inherited response ("data", "first" or "last") and
 * wraps each element in _LeaderboardEntry_CLAN_RANKING.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_CLAN_RANKING : AroundMeLeaderboardResponse
	{

		public AroundMeLeaderboardResponse_CLAN_RANKING(GSData data) : base(data){}
		/// <summary>
		/// A new GSEnumerable is built on every get.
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
