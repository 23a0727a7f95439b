/*
 * Builds a plain LogEventRequest, not tied to a challenge, whose event key is fixed to
 * BROADCAST_MESSAGE in the constructor. Callers chain messageText, delaySeconds (added as a
 * number) and customPlayerQuery. BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_BROADCAST_MESSAGE : GSTypedRequest<LogEventRequest_BROADCAST_MESSAGE, LogEventResponse>
	{
		public LogEventRequest_BROADCAST_MESSAGE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "BROADCAST_MESSAGE");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_BROADCAST_MESSAGE Set_messageText( string value )
		{
			request.AddString("messageText", value);
			return this;
		}

		public LogEventRequest_BROADCAST_MESSAGE Set_delaySeconds( long value )
		{
			request.AddNumber("delaySeconds", value);
			return this;
		}

		public LogEventRequest_BROADCAST_MESSAGE Set_customPlayerQuery( string value )
		{
			request.AddString("customPlayerQuery", value);
			return this;
		}
	}
}
