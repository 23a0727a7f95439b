/*
 * Builds an event request fixed to the SET_FORCE_UPDATE key, with no challenge instance id. Two
 * chained string setters add gameVersion and forcedUpdate, and the reply is wrapped as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_FORCE_UPDATE : GSTypedRequest<LogEventRequest_SET_FORCE_UPDATE, LogEventResponse>
	{
		public LogEventRequest_SET_FORCE_UPDATE() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_FORCE_UPDATE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_FORCE_UPDATE Set_gameVersion( string value )
		{
			request.AddString("gameVersion", value);
			return this;
		}
		/// <summary>
		/// forcedUpdate is sent as a string, not a number.
		/// </summary>
		public LogEventRequest_SET_FORCE_UPDATE Set_forcedUpdate( string value )
		{
			request.AddString("forcedUpdate", value);
			return this;
		}
	}
}
