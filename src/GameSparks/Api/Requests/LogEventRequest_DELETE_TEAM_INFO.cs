/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_TEAM_INFO with one team id string.
 * BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_TEAM_INFO : GSTypedRequest<LogEventRequest_DELETE_TEAM_INFO,LogEventResponse>
	{
		public LogEventRequest_DELETE_TEAM_INFO() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_TEAM_INFO");
		}

		/// <summary>
		/// The key is sent capitalized as TeamId, exactly as written.
		/// </summary>
		public LogEventRequest_DELETE_TEAM_INFO Set_TeamId( string value )
		{
			request.AddString("TeamId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
