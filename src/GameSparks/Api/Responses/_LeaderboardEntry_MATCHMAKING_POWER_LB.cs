/*
 * Adds typed access to the SCORE1 and SCORE2 values of one MATCHMAKING_POWER_LB entry, each read
 * by key from the inherited entry data on every access.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_MATCHMAKING_POWER_LB : GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_MATCHMAKING_POWER_LB (GameSparks.Core.GSData data) : base(data){}
		public long? SCORE2 {
			get {return response.GetNumber ("SCORE2");}
		}
		public long? SCORE1 {
			get {return response.GetNumber ("SCORE1");}
		}
	}
}
