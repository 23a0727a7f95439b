/*
 * Typed views over CLAN_WARS leaderboard responses. _LeaderboardEntry_CLAN_WARS reads score fields
 * from one entry's GSData. The full-data and around-me response classes expose their "data",
 * "first" and "last" object lists as enumerables of that entry type. No property caches; each get
 * reads the underlying response again.
 */
using GameSparks.Core;
namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_CLAN_WARS : LeaderboardDataResponse._LeaderboardData
	{
		/// <summary>
		/// Passes the entry's GSData to the base class, which holds it in response for the getters
		/// below.
		/// </summary>
		public _LeaderboardEntry_CLAN_WARS(GSData data): base(data){}
		/// <summary>
		/// Server keys such as "LAST-SCORE1" contain hyphens, which C# identifiers cannot, so each
		/// property maps one hyphenated key to an underscore name.
		/// </summary>
		public long? LAST_SCORE1{
			get{return response.GetNumber("LAST-SCORE1");}
		}
		public long? MAX_SCORE2{
			get{return response.GetNumber("MAX-SCORE2");}
		}
		public long? LAST_SCORE3{
			get{return response.GetNumber("LAST-SCORE3");}
		}
		public long? LAST_SCORE4{
			get{return response.GetNumber("LAST-SCORE4");}
		}
		public long? LAST_SCORE5{
			get{return response.GetNumber("LAST-SCORE5");}
		}
	}
	
	public class LeaderboardDataResponse_CLAN_WARS : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_CLAN_WARS (GSData data) : base(data)
		{
		}
		
		/// <summary>
		/// Each get wraps the "data" list anew with a function that builds one
		/// _LeaderboardEntry_CLAN_WARS per item; "first" and "last" follow the same pattern here
		/// and in the around-me class.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> Data_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> First_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> Last_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
	}
	
	public class AroundMeLeaderboardResponse_CLAN_WARS : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_CLAN_WARS (GSData data) : base(data)
		{
		}
		
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> Data_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> First_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
		public GSEnumerable<_LeaderboardEntry_CLAN_WARS> Last_CLAN_WARS{
			get{
				return new GSEnumerable<_LeaderboardEntry_CLAN_WARS>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_CLAN_WARS(data); });;
			}
		}
	}
}
