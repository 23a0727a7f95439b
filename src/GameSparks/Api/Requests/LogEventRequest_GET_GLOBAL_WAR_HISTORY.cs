using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_GET_GLOBAL_WAR_HISTORY : GSTypedRequest<LogEventRequest_GET_GLOBAL_WAR_HISTORY,LogEventResponse>
	{
		public LogEventRequest_GET_GLOBAL_WAR_HISTORY() : base("LogEventRequest"){
			request.AddString("eventKey", "GET_GLOBAL_WAR_HISTORY");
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
		
		/// Amount of history entries to return, max 50
		public LogEventRequest_GET_GLOBAL_WAR_HISTORY Set_entryCount(long value)
		{
		  request.AddNumber ("entryCount", value);
		  return this;
		}
		
		/// Offset, can be used to create pages
		public LogEventRequest_GET_GLOBAL_WAR_HISTORY Set_offset(long value)
		{
		  request.AddNumber ("offset", value);
		  return this;
		}
		
		/// Optionally limit for different day lengths, 0 or omitted to use default of 30
		public LogEventRequest_GET_GLOBAL_WAR_HISTORY Set_maxDays(long value)
		{
		  request.AddNumber ("maxDays", value);
		  return this;
		}
	}
}
