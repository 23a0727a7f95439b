/*
 * Reads two numeric fields, SCORE1 and SCORE2, from one leaderboard entry built on the shared
 * leaderboard data type.
 */
namespace GameSparks.Api.Responses
{
    using GameSparks.Core;

    public class _LeaderboardEntry_SHARDS : GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData
    {
        public _LeaderboardEntry_SHARDS (GameSparks.Core.GSData data) : base(data)
        {
        }

        public long? SCORE1 { 
        	get {
				// The cast selects the response member declared on GSTypedResponse. Because the
				// property is nullable, a null result from GetNumber reaches the caller.
				return ((GSTypedResponse)this).response.GetNumber("SCORE1");
			}
        }
        
        public long? SCORE2 { 
        	get {
				return ((GSTypedResponse)this).response.GetNumber("SCORE2");
			}
        }
    }
}
