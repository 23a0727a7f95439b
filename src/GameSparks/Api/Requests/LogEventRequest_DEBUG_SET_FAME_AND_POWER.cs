/*
 * Builds a plain LogEventRequest, not tied to a challenge, fixed to the eventKey
 * DEBUG_SET_FAME_AND_POWER with optional long playerPower and fame attributes. Setters add entries
 * and return this for chaining. BuildResponse wraps the reply in a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DEBUG_SET_FAME_AND_POWER : GSTypedRequest<LogEventRequest_DEBUG_SET_FAME_AND_POWER,LogEventResponse>
	{
		public LogEventRequest_DEBUG_SET_FAME_AND_POWER() : base() {
			// The event key must match the server event name exactly, including
			// case.
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DEBUG_SET_FAME_AND_POWER");
		}

		public LogEventRequest_DEBUG_SET_FAME_AND_POWER Set_playerPower( long value )
		{
			request.AddNumber("playerPower", value);
			return this;
		}

		public LogEventRequest_DEBUG_SET_FAME_AND_POWER Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}

		/// <summary>
		/// Unlike the challenge variant, the reply is wrapped as a LogEventResponse.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
