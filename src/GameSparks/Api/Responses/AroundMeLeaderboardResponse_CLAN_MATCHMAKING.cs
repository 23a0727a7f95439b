/*
 * Gives a typed view of an around-me leaderboard reply for CLAN_MATCHMAKING, reading the inherited
 * response's "data", "first" and "last" object lists. Each property getter builds a new
 * GSEnumerable over its list and wraps every GSData element in _LeaderboardEntry_CLAN_MATCHMAKING,
 * so repeated reads give fresh enumerables.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_CLAN_MATCHMAKING : AroundMeLeaderboardResponse
	{

		public AroundMeLeaderboardResponse_CLAN_MATCHMAKING(GSData data) : base(data){}
		public GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING> Data_CLAN_MATCHMAKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING>(response.GetObjectList("data"), (data) => new _LeaderboardEntry_CLAN_MATCHMAKING(data));}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING> First_CLAN_MATCHMAKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING>(response.GetObjectList("first"), (data) => new _LeaderboardEntry_CLAN_MATCHMAKING(data));}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING> Last_CLAN_MATCHMAKING{
			get{return new GSEnumerable<_LeaderboardEntry_CLAN_MATCHMAKING>(response.GetObjectList("last"), (data) => new _LeaderboardEntry_CLAN_MATCHMAKING(data));}
		}
	}
}
