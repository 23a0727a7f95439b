/*
 * Exposes a leaderboard data reply for MATCHMAKING_POWER_LB with entries typed for that board. It
 * extends the plain LeaderboardDataResponse rather than the around-me one, but reads the same
 * three keys. Each property builds a new enumerable over one object list, mapping every element to
 * _LeaderboardEntry_MATCHMAKING_POWER_LB.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class LeaderboardDataResponse_MATCHMAKING_POWER_LB : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_MATCHMAKING_POWER_LB (GameSparks.Core.GSData data) : base(data)
		{
		}

		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_MATCHMAKING_POWER_LB> Data_MATCHMAKING_POWER_LB {
			get {
				// Each call builds a new enumerable over whatever list is stored under "data".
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
