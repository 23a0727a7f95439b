using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS : GSTypedRequest<LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS,LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS() : base("LogEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_GET_PARTICIPATION_DETAILS");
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
		
		public LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		/// Optional parameter which if set, defines what the last seen event was by the player
		public LogEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS Set_lastEventSeen(long value)
		{
		  request.AddNumber ("lastEventSeen", value);
		  return this;
		}
	}
}
