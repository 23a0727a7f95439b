/*
 * Gives a typed view of a leaderboard-data reply for CLAN_MATCHMAKING, exposing the inherited
 * response's "data", "first" and "last" object lists as _LeaderboardEntry_CLAN_MATCHMAKING
 * sequences.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class LeaderboardDataResponse_CLAN_MATCHMAKING : LeaderboardDataResponse
	{

		public LeaderboardDataResponse_CLAN_MATCHMAKING(GSData data) : base(data){}
		/// <summary>
		/// Each get creates a new GSEnumerable whose converter lambda wraps every GSData item in
		/// the entry type.
		/// </summary>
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
