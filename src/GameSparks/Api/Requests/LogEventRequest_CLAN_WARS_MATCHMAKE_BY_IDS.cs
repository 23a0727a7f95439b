using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS : GSTypedRequest<LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS,LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS() : base("LogEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_MATCHMAKE_BY_IDS");
		}
		#if(UNITY_4_6)
		[UnityEngine.Scripting.Preserve]
		#endif
		/// <summary>
		/// Builds a LogEventResponse object
		/// </summary>
		/// <returns>
		/// a new LogEventResponse
		/// </returns>
		/// <param name='response'>
		/// The data for the new response
		/// </param>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse ((GSData)response);
		}
		
		public LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_teamId1(string value)
		{
		  request.AddString ("teamId1", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_teamId2(string value)
		{
		  request.AddString ("teamId2", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_tier(long value)
		{
		  request.AddNumber ("tier", value);
		  return this;
		}
	}
}
