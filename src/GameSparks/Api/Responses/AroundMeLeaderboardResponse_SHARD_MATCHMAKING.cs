/*
 * Exposes an around-me leaderboard reply for SHARD_MATCHMAKING, turning its raw entry lists into
 * board-specific entry objects. Each property fetches one object list from the inherited response
 * data and maps its elements to _LeaderboardEntry_SHARD_MATCHMAKING via a lambda. A new enumerable
 * is built per access.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_SHARD_MATCHMAKING : GameSparks.Api.Responses.AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_SHARD_MATCHMAKING (GameSparks.Core.GSData data) : base(data)
		{
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> Data_SHARD_MATCHMAKING {
			get {
				return new GSEnumerable<_LeaderboardEntry_SHARD_MATCHMAKING>(response.GetObjectList("data"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
			}
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> First_SHARD_MATCHMAKING {
			get {
				// Reads the "first" list; Data and Last use the same mapping with the "data" and
				// "last" keys.
				return new GSEnumerable<_LeaderboardEntry_SHARD_MATCHMAKING>(response.GetObjectList("first"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
			}
		}
		
		public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> Last_SHARD_MATCHMAKING {
			get {
				return new GSEnumerable<_LeaderboardEntry_SHARD_MATCHMAKING>(response.GetObjectList("last"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
			}
		}
	}
}
