/*
 * Exposes an around-me leaderboard reply for MATCHMAKING_POWER_LB with its entries typed for that
 * board. Each property reads one object list from the inherited response data and maps every
 * element to a _LeaderboardEntry_MATCHMAKING_POWER_LB through the supplied lambda. A fresh
 * enumerable is built on each property access.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_MATCHMAKING_POWER_LB : GameSparks.Api.Responses.AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_MATCHMAKING_POWER_LB (GameSparks.Core.GSData data) : base(data)
		{
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB> Data_MATCHMAKING_POWER_LB {
			get {
				// Reads the "data" list; the three properties differ only in the key they read.
				return new GSEnumerable<_LeaderboardEntry_MATCHMAKING_POWER_LB>(response.GetObjectList("data"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB(data);
				});
			}
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB> First_MATCHMAKING_POWER_LB {
			get {
				return new GSEnumerable<_LeaderboardEntry_MATCHMAKING_POWER_LB>(response.GetObjectList("first"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB(data);
				});
			}
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB> Last_MATCHMAKING_POWER_LB {
			get {
				return new GSEnumerable<_LeaderboardEntry_MATCHMAKING_POWER_LB>(response.GetObjectList("last"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB(data);
				});
			}
		}
	}
}
