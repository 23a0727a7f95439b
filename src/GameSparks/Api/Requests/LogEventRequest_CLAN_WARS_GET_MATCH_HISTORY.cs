using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY : GSTypedRequest<LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY,LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY() : base("LogEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_GET_MATCH_HISTORY");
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
		
		/// Args:
		/// - entryCount: records requested, max 50
		/// - offset: start from record, can be used for pages
		/// - compact: when set to 1, match stats will be reduced.
		public LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY Set_entryCount(long value)
		{
		  request.AddNumber ("entryCount", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY Set_offset(long value)
		{
		  request.AddNumber ("offset", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GET_MATCH_HISTORY Set_compact(long value)
		{
		  request.AddNumber ("compact", value);
		  return this;
		}
	}
}
