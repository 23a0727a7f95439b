/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_OLD_MESSAGES, with expiryDays and
 * consumedDays as longs and a typeFilter string. Setters add entries to the inherited request and
 * return this. BuildResponse wraps the reply in a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_OLD_MESSAGES : GSTypedRequest<LogEventRequest_DELETE_OLD_MESSAGES,LogEventResponse>
	{
		public LogEventRequest_DELETE_OLD_MESSAGES() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_OLD_MESSAGES");
		}

		public LogEventRequest_DELETE_OLD_MESSAGES Set_expiryDays( long value )
		{
			request.AddNumber("expiryDays", value);
			return this;
		}

		/// <summary>
		/// The two day counts are separate keys and may be set independently of each other.
		/// </summary>
		public LogEventRequest_DELETE_OLD_MESSAGES Set_consumedDays( long value )
		{
			request.AddNumber("consumedDays", value);
			return this;
		}

		public LogEventRequest_DELETE_OLD_MESSAGES Set_typeFilter( string value )
		{
			request.AddString("typeFilter", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
