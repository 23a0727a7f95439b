/*
 * Builds a log-event request with its event key fixed in the constructor. The defender id setter
 * adds one field and returns this instance, and replies are wrapped as a log-event response.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	
	public class LogEventRequest_ADD_BRIEF_SHIELD : GSTypedRequest<LogEventRequest_ADD_BRIEF_SHIELD, LogEventResponse>
	{
		public LogEventRequest_ADD_BRIEF_SHIELD() : base("LogEventRequest"){
			request.AddString("eventKey", "ADD_BRIEF_SHIELD");
		}
		public LogEventRequest_ADD_BRIEF_SHIELD Set_defenderId( string value )
		{
			request.AddString("defenderId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
