/*
 * Defines the entry type for the QuarantineRankingLocal board and the data response that returns
 * lists of it. Each entry adds two nullable scores and a country string to the base leaderboard
 * fields. The response exposes the data, first and last lists, and each list turns every item into
 * such an entry. The around-me response for this board uses the same entry type.
 */
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_QuarantineRankingLocal : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_QuarantineRankingLocal(GSData data) : base(data){
		}
		
		public long? SCORE1 {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return response.GetNumber("SCORE1");
			}
		}

		public long? SCORE2 {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return response.GetNumber("SCORE2");
			}
		}

		/// <summary>
		/// Read with GetString, unlike the two scores, which are read as numbers.
		/// </summary>
		public string COUNTRY {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return response.GetString("COUNTRY");
			}
		}
	}

	public class LeaderboardDataResponse_QuarantineRankingLocal : GameSparks.Api.Responses.LeaderboardDataResponse
	{
		
		public LeaderboardDataResponse_QuarantineRankingLocal(GSData data) : base(data){
		}	
		
		/// <summary>
		/// Built anew on each get: the list under data is paired with a lambda that wraps each item
		/// as a ranking-local entry.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal> Data_QuarantineRankingLocal {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return new GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal>(response.GetObjectList("data"), (data) => new _LeaderboardEntry_QuarantineRankingLocal(data));
			}
		}

		public GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal> First_QuarantineRankingLocal {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				// Uses the same wrapping for the list under first, and the next property does the
				// same for last.
				return new GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal>(response.GetObjectList("first"), (data) => new _LeaderboardEntry_QuarantineRankingLocal(data));
			}
		}

		public GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal> Last_QuarantineRankingLocal {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return new GSEnumerable<_LeaderboardEntry_QuarantineRankingLocal>(response.GetObjectList("last"), (data) => new _LeaderboardEntry_QuarantineRankingLocal(data));
			}
		}
    }
}
