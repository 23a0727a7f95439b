/*
 * Builds a LogEventRequest with the event key fixed to CHANGE_USER_NAME. Unlike the challenge form
 * it has no challenge instance id, only the target player id and the custom user name. Each is
 * added as a string by a setter that returns this, and the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CHANGE_USER_NAME : GSTypedRequest<LogEventRequest_CHANGE_USER_NAME, LogEventResponse>
	{
		public LogEventRequest_CHANGE_USER_NAME() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CHANGE_USER_NAME");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CHANGE_USER_NAME Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		public LogEventRequest_CHANGE_USER_NAME Set_customUserName( string value )
		{
			request.AddString("customUserName", value);
			return this;
		}
	}
}
