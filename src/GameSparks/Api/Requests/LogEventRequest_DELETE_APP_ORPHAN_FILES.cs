/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_APP_ORPHAN_FILES. It takes no attributes,
 * so constructing it fully prepares the request, and BuildResponse wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_APP_ORPHAN_FILES : GSTypedRequest<LogEventRequest_DELETE_APP_ORPHAN_FILES,LogEventResponse>
	{
		public LogEventRequest_DELETE_APP_ORPHAN_FILES() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_APP_ORPHAN_FILES");
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
