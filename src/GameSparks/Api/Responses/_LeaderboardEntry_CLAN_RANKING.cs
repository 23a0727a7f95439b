/*
 * Adds two numeric fields to CLAN_RANKING leaderboard entries.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_CLAN_RANKING : LeaderboardDataResponse._LeaderboardData
	{

		public _LeaderboardEntry_CLAN_RANKING(GSData data) : base(data){}
		/// <summary>
		/// C# names can't hold hyphens, so the "LAST-" keys map to underscores.
		/// </summary>
		public long? LAST_totalFame{
			get{return response.GetNumber("LAST-totalFame");}
		}
		public long? LAST_xp{
			get{return response.GetNumber("LAST-xp");}
		}
	}
}
