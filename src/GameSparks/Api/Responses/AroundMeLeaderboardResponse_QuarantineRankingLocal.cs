/*
 * Reads an around-me reply for the ranking-local board. Each list in the reply is exposed as an
 * enumerable of the ranking-local entry type defined with the data response. Every property reads
 * a different key (data, first or last) from the inherited response object.
 */
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_QuarantineRankingLocal : GameSparks.Api.Responses.AroundMeLeaderboardResponse
	{
		
		public AroundMeLeaderboardResponse_QuarantineRankingLocal(GSData data) : base(data){
		}	
		
		/// <summary>
		/// Each get builds a new GSEnumerable over the data list, so every item is wrapped as a
		/// ranking-local entry with its SCORE1, SCORE2 and COUNTRY readers.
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
