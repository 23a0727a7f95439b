/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_OLD_MATCH_RESULTS_FILES. It has no
 * attributes or setters, and BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_OLD_MATCH_RESULTS_FILES : GSTypedRequest<LogEventRequest_DELETE_OLD_MATCH_RESULTS_FILES,LogEventResponse>
	{
		public LogEventRequest_DELETE_OLD_MATCH_RESULTS_FILES() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_OLD_MATCH_RESULTS_FILES");
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
