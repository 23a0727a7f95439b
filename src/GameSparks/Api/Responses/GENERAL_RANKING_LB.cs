/*
 * Gives typed read access to leaderboard replies of the GENERAL_RANKING_LB shape. The entry class
 * reads two numeric fields from its data. The data response and the around-me response both expose
 * their "data", "first" and "last" object lists as sequences of that entry type. Every getter
 * reads straight from the wrapped data and builds a new sequence on each call, so these classes
 * keep no state of their own.
 */
namespace GameSparks.Api.Responses
{
	using GameSparks.Core;
	
/// <summary>
/// SCORE1 and SCORE2 are returned exactly as GetNumber gives them for their keys, as nullable
/// longs; no default or conversion is applied here.
/// </summary>
public class _LeaderboardEntry_GENERAL_RANKING_LB : LeaderboardDataResponse._LeaderboardData{
	
		public _LeaderboardEntry_GENERAL_RANKING_LB (GSData data) : base(data){}
		public long? SCORE1{
				get{
					return response.GetNumber("SCORE1");
				}
		}
			public long? SCORE2{
				get{
					return response.GetNumber("SCORE2");
				}
		}
	
	}

public class LeaderboardDataResponse_GENERAL_RANKING_LB : LeaderboardDataResponse
{	
	public LeaderboardDataResponse_GENERAL_RANKING_LB (GSData data) : base(data){}
		/// <summary>
		/// Each read builds a new GSEnumerable around the current "data" list, with a lambda that
		/// wraps each GSData as an entry of this class.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> Data_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
		}
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> First_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
		}
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> Last_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
		}
	}

	/// <summary>
	/// Matches the data response key for key and differs only in its base type, so any change to a
	/// key name or to the entry type must be made in both classes.
	/// </summary>
	public class AroundMeLeaderboardResponse_GENERAL_RANKING_LB:AroundMeLeaderboardResponse{
		public AroundMeLeaderboardResponse_GENERAL_RANKING_LB (GSData data) : base(data){}
			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> Data_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
			}	

			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> First_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
			}	

			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB> Last_GENERAL_RANKING_LB {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB(data); });
				}
			}	

	}

}
