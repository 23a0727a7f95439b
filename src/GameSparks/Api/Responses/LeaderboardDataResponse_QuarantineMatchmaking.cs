/*
 * Defines the entry type for the QuarantineMatchmaking board and the data response that yields it.
 * The entry reads two numeric scores from its own object. The response wraps each of its data,
 * first and last lists so that every item is read as such an entry.
 */
using System.Runtime.CompilerServices;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Responses{
	public class _LeaderboardEntry_QuarantineMatchmaking : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_QuarantineMatchmaking(GSData data) : base(data){
		}
		
		/// <summary>
		/// The score is read as a nullable long, so a caller has to handle a null value.
		/// </summary>
		public long? SCORE2 {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return response.GetNumber("SCORE2");
			}
		}

		public long? SCORE1 {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return response.GetNumber("SCORE1");
			}
		}
	}

	public class LeaderboardDataResponse_QuarantineMatchmaking : GameSparks.Api.Responses.LeaderboardDataResponse
	{
		
		public LeaderboardDataResponse_QuarantineMatchmaking(GSData data) : base(data){
		}	
		
		/// <summary>
		/// A new enumerable is built on every get; it pairs the data list with a lambda that wraps
		/// each item as a matchmaking entry.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking> Data_QuarantineMatchmaking {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("data"), (data) => new _LeaderboardEntry_QuarantineMatchmaking(data));
			}
		}

		public GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking> First_QuarantineMatchmaking {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				// Same wrapping as the data property, applied to the list under the first key.
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("first"), (data) => new _LeaderboardEntry_QuarantineMatchmaking(data));
			}
		}

		public GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking> Last_QuarantineMatchmaking {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return new GSEnumerable<_LeaderboardEntry_QuarantineMatchmaking>(response.GetObjectList("last"), (data) => new _LeaderboardEntry_QuarantineMatchmaking(data));
			}
		}
    }
}
