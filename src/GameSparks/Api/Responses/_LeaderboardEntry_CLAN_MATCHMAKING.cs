/*
 * Exposes a leaderboard entry's "LAST-totalPower" field as a nullable long; C# names cannot hold a
 * hyphen, hence the underscore.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_CLAN_MATCHMAKING : LeaderboardDataResponse._LeaderboardData{

		public _LeaderboardEntry_CLAN_MATCHMAKING(GSData data) : base(data){
		}

		public long? LAST_totalPower{
			
			get{
				return response.GetNumber("LAST-totalPower");
			}
		}

	}
}
