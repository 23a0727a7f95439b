/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_ORB_REQUEST, with teamId and messageId
 * strings set through setters that return this. BuildResponse wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_ORB_REQUEST : GSTypedRequest<LogEventRequest_DELETE_ORB_REQUEST,LogEventResponse>
	{
		public LogEventRequest_DELETE_ORB_REQUEST() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_ORB_REQUEST");
		}

		/// <summary>
		/// This uses a lower-case teamId key, unlike the TeamId key of DELETE_TEAM_INFO.
		/// </summary>
		public LogEventRequest_DELETE_ORB_REQUEST Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogEventRequest_DELETE_ORB_REQUEST Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
