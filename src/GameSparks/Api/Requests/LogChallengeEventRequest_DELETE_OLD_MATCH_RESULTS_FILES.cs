/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_OLD_MATCH_RESULTS_FILES. The only
 * optional data is the challenge instance id, set through a chaining setter.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_OLD_MATCH_RESULTS_FILES : GSTypedRequest<LogChallengeEventRequest_DELETE_OLD_MATCH_RESULTS_FILES,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_OLD_MATCH_RESULTS_FILES() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_OLD_MATCH_RESULTS_FILES");
		}

		public LogChallengeEventRequest_DELETE_OLD_MATCH_RESULTS_FILES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Turns the raw GSObject reply into a LogChallengeEventResponse, the response type named
		/// in the base-class generic argument.
		/// </summary>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
