/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_REDIS_KEY with one key string set through
 * a chaining setter. BuildResponse wraps the reply in a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_REDIS_KEY : GSTypedRequest<LogEventRequest_DELETE_REDIS_KEY,LogEventResponse>
	{
		public LogEventRequest_DELETE_REDIS_KEY() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_REDIS_KEY");
		}

		/// <summary>
		/// This is distinct from eventKey, and both entries travel in the same request.
		/// </summary>
		public LogEventRequest_DELETE_REDIS_KEY Set_key( string value )
		{
			request.AddString("key", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
