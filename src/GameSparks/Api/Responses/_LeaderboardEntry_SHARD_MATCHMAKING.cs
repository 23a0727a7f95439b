/*
 * Gives one SHARD_MATCHMAKING leaderboard entry typed access to its SCORE1, SCORE2 and SCORE3
 * numbers, each read by key from the inherited entry data whenever the property is read.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_SHARD_MATCHMAKING : GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_SHARD_MATCHMAKING (GameSparks.Core.GSData data) : base(data){}
		public long? SCORE1 {
			get {return response.GetNumber ("SCORE1");}
		}
		public long? SCORE2 {
			get {return response.GetNumber ("SCORE2");}
		}
		public long? SCORE3 {
			get {return response.GetNumber ("SCORE3");}
		}
	}
}
