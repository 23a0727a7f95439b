/*
 * Gives typed access to leaderboard replies and typed building of the matching requests for the
 * GENERAL_RANKING_LB_LOCAL shape. Entries carry SCORE1, SCORE2 and COUNTRY, and the response
 * classes turn their "data", "first" and "last" object lists into those entries. Each request
 * class fills its request object through chained setters. Each request class also overrides
 * BuildResponse, so that the raw reply object is wrapped in the response class named as its second
 * generic argument.
 */
namespace GameSparks.Api.Responses
{
	using System.Collections.Generic;
	using GameSparks.Core;
	
public class _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL : LeaderboardDataResponse._LeaderboardData{
	
		public _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL (GSData data) : base(data){}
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
			/// <summary>
			/// COUNTRY is the only field this entry adds over the GENERAL_RANKING_LB entry, and it
			/// is read as a string rather than a number.
			/// </summary>
			public string COUNTRY{
				get{
					return response.GetString("COUNTRY");
				}
		}
	
	}

public class LeaderboardDataResponse_GENERAL_RANKING_LB_LOCAL : LeaderboardDataResponse
{	
	public LeaderboardDataResponse_GENERAL_RANKING_LB_LOCAL (GSData data) : base(data){}
		/// <summary>
		/// A new GSEnumerable is built on every read of this property, and the lambda wraps each
		/// GSData in the list as a _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> Data_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
		}
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> First_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
		}
		public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> Last_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
		}
	}

	/// <summary>
	/// Reads the same three lists with the same entry type as the data response; only the base
	/// class differs.
	/// </summary>
	public class AroundMeLeaderboardResponse_GENERAL_RANKING_LB_LOCAL:AroundMeLeaderboardResponse{
		public AroundMeLeaderboardResponse_GENERAL_RANKING_LB_LOCAL (GSData data) : base(data){}
			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> Data_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
			}	

			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> First_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
			}	

			public GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL> Last_GENERAL_RANKING_LB_LOCAL {
				get{
					return new GSEnumerable<_LeaderboardEntry_GENERAL_RANKING_LB_LOCAL>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_GENERAL_RANKING_LB_LOCAL(data); });
				}
			}	

	}

}
//////////////////////////////////////////////////////////
// Requests
//////////////////////////////////////////////////////////
namespace GameSparks.Api.Requests
{
	using System.Collections.Generic;
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL : GSTypedRequest<LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL, LeaderboardDataResponse_GENERAL_RANKING_LB_LOCAL>
	{
		/// <summary>
		/// Wraps the raw reply in the typed response. The class created here must stay in step with
		/// the second generic argument of the base type, or the typed response and the declared
		/// response type will disagree.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response) 
		{
			return new LeaderboardDataResponse_GENERAL_RANKING_LB_LOCAL(response);
		}
		
		/// <summary>
		/// Each setter writes one key into the request object and returns this, so calls chain, for
		/// example new
		/// LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL().SetEntryCount(10).SetOffset(20).
		/// </summary>
		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}

		/// <summary>
		/// The list is handed to AddStringList as given, with no null or empty check at this level.
		/// </summary>
		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}

		/// <summary>
		/// The offset is sent unchanged as a long; no range check is made here, so negative values
		/// are passed through.
		/// </summary>
		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}

		public LeaderboardDataRequest_GENERAL_RANKING_LB_LOCAL SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}

	}
		
	/// <summary>
	/// Offers the same setters as the data request except SetChallengeInstanceId and SetOffset,
	/// which this request does not have.
	/// </summary>
	public class AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL : GSTypedRequest<AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL, AroundMeLeaderboardResponse_GENERAL_RANKING_LB_LOCAL>
	{
		/// <summary>
		/// Must return the around-me response type named in the base type's generic arguments, not
		/// the data response type.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response) 
		{
			return new AroundMeLeaderboardResponse_GENERAL_RANKING_LB_LOCAL(response);
		}
	
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB_LOCAL SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
	}
}
