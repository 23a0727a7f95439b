/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_APP_ORPHAN_FILES. Besides the
 * key, only a challenge instance id can be added, through a setter that returns this for chaining.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_APP_ORPHAN_FILES : GSTypedRequest<LogChallengeEventRequest_DELETE_APP_ORPHAN_FILES,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_APP_ORPHAN_FILES() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_APP_ORPHAN_FILES");
		}

		public LogChallengeEventRequest_DELETE_APP_ORPHAN_FILES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Wraps the raw reply object in a LogChallengeEventResponse.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
