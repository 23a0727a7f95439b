using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_HEARTBEAT : GSTypedRequest<LogEventRequest_CLAN_WARS_HEARTBEAT,LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_HEARTBEAT() : base("LogEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_HEARTBEAT");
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
		
		public LogEventRequest_CLAN_WARS_HEARTBEAT Set_ownerTeamId(string value)
		{
		  request.AddString ("ownerTeamId", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_HEARTBEAT Set_force(long value)
		{
		  request.AddNumber ("force", value);
		  return this;
		}
	}
}
