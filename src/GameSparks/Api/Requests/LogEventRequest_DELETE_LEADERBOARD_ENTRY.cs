/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_LEADERBOARD_ENTRY, with leaderboardId and
 * targetPlayerId strings set through chaining setters. BuildResponse wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_LEADERBOARD_ENTRY : GSTypedRequest<LogEventRequest_DELETE_LEADERBOARD_ENTRY,LogEventResponse>
	{
		public LogEventRequest_DELETE_LEADERBOARD_ENTRY() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_LEADERBOARD_ENTRY");
		}

		public LogEventRequest_DELETE_LEADERBOARD_ENTRY Set_leaderboardId( string value )
		{
			request.AddString("leaderboardId", value);
			return this;
		}

		/// <summary>
		/// Neither id is checked here, and skipping a setter call just leaves that key out of the
		/// request.
		/// </summary>
		public LogEventRequest_DELETE_LEADERBOARD_ENTRY Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
