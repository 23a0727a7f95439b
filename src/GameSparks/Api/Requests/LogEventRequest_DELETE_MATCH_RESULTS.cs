/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_MATCH_RESULTS, with two long attributes
 * and a collectionName string set through chaining setters. BuildResponse wraps the reply in a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_MATCH_RESULTS : GSTypedRequest<LogEventRequest_DELETE_MATCH_RESULTS,LogEventResponse>
	{
		public LogEventRequest_DELETE_MATCH_RESULTS() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_MATCH_RESULTS");
		}

		/// <summary>
		/// Counts go through AddNumber as long, and no bounds are enforced before sending.
		/// </summary>
		public LogEventRequest_DELETE_MATCH_RESULTS Set_entryCount( long value )
		{
			request.AddNumber("entryCount", value);
			return this;
		}

		public LogEventRequest_DELETE_MATCH_RESULTS Set_expiryDays( long value )
		{
			request.AddNumber("expiryDays", value);
			return this;
		}

		public LogEventRequest_DELETE_MATCH_RESULTS Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
