/*
 * Gives typed views over the "data", "first" and "last" object lists of a leaderboard data
 * response. Each entry is wrapped as _LeaderboardEntry_SHARDS so that its SCORE1 and SCORE2 can be
 * read. Every getter reads its list again and builds a new GSEnumerable on each call, passing a
 * lambda that converts one raw object into an entry.
 */
namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class LeaderboardDataResponse_SHARDS : GameSparks.Api.Responses.LeaderboardDataResponse
    {
        public LeaderboardDataResponse_SHARDS (GameSparks.Core.GSData data) : base(data)
        {
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS> Data_SHARDS { 
        	get {
				// Reading the property twice produces two separate enumerables over the list
				// stored under "data".
				var entries = response.GetObjectList("data");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARDS(data);
				});
            }
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS> First_SHARDS { 
        	get {
				// This getter follows the same pattern as Data_SHARDS but uses the "first" key.
				var entries = response.GetObjectList("first");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARDS(data);
				});
            }
        }
        
        public GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS> Last_SHARDS { 
        	get {
				// This getter uses the "last" key; otherwise it follows the same pattern.
				var entries = response.GetObjectList("last");
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_SHARDS>(entries, (data) => {
				
					return new GameSparks.Api.Responses._LeaderboardEntry_SHARDS(data);
				});
            }
        }
    }
}
