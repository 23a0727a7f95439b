/*
 * Builds a log-event request whose event key is set in the constructor. The player id setter
 * writes one field and returns this instance for chaining, and replies are wrapped as a log-event
 * response.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	
	public class LogEventRequest_ADMIN_GET_GAME_DATA : GSTypedRequest<LogEventRequest_ADMIN_GET_GAME_DATA, LogEventResponse>
	{
		public LogEventRequest_ADMIN_GET_GAME_DATA() : base("LogEventRequest"){
			request.AddString("eventKey", "ADMIN_GET_GAME_DATA");
		}
		public LogEventRequest_ADMIN_GET_GAME_DATA Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
