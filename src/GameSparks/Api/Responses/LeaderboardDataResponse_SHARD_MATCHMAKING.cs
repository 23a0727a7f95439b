/*
 * Gives typed views over the "data", "first" and "last" object lists of a leaderboard data
 * response, wrapping each raw object as _LeaderboardEntry_SHARD_MATCHMAKING. Every getter reads
 * its list again and returns a new GSEnumerable on each call. The conversion lambda it supplies
 * builds one wrapper per raw object it is given.
 */
namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class LeaderboardDataResponse_SHARD_MATCHMAKING : GameSparks.Api.Responses.LeaderboardDataResponse
    {
        public LeaderboardDataResponse_SHARD_MATCHMAKING (GameSparks.Core.GSData data) : base(data)
        {
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> Data_SHARD_MATCHMAKING { 
        	get {
				// Reading the property twice produces two separate enumerables over the list
				// stored under "data".
				var entries = response.GetObjectList("data");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
            }
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> First_SHARD_MATCHMAKING { 
        	get {
				// This getter follows the same pattern as Data_SHARD_MATCHMAKING but uses the
				// "first" key.
				var entries = response.GetObjectList("first");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
            }
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING> Last_SHARD_MATCHMAKING { 
        	get {
				// This getter uses the "last" key; otherwise it is unchanged.
				var entries = response.GetObjectList("last");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARD_MATCHMAKING(data);
				});
            }
        }
    }
}
