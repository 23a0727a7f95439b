/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_LEADERBOARD_ENTRY, with a
 * challenge instance id and two string attributes, leaderboardId and targetPlayerId. Setters add
 * entries to the inherited request and return this so they chain. BuildResponse wraps the reply in
 * a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY : GSTypedRequest<LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_LEADERBOARD_ENTRY");
		}

		public LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Both ids are plain strings, and nothing here checks their format before sending.
		/// </summary>
		public LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY Set_leaderboardId( string value )
		{
			request.AddString("leaderboardId", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_LEADERBOARD_ENTRY Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
