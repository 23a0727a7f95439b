/*
 * Typed view over one DEATHMATCH leaderboard entry: two numeric score fields and one string field,
 * each read by key from the base's GSData.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_DEATHMATCH : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_DEATHMATCH(GSData data): base(data){}
		public long? SCORE1{
			get{return response.GetNumber("SCORE1");}
		}
		public long? SCORE2{
			get{return response.GetNumber("SCORE2");}
		}
		public string SETUP{
			get{return response.GetString("SETUP");}
		}
	}
}
