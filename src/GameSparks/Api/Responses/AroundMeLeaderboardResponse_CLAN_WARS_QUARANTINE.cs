/*
 * Gives an around-me leaderboard response typed access to its entries. Each property reads one
 * object list ("data", "first" or "last") from the stored response and pairs it with a function
 * that wraps each item in _LeaderboardEntry_CLAN_WARS_QUARANTINE.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_CLAN_WARS_QUARANTINE : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_CLAN_WARS_QUARANTINE (GSData data) : base(data)
		{
		}
		
		/// <summary>
		/// Each get builds a new GSEnumerable from the response, so nothing is cached between
		/// reads.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> Data_CLAN_WARS_QUARANTINE{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> First_CLAN_WARS_QUARANTINE{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE> Last_CLAN_WARS_QUARANTINE{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS_QUARANTINE>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_CLAN_WARS_QUARANTINE(data); });;
			}
		}
	}
}
