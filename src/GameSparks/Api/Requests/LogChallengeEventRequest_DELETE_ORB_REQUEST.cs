/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_ORB_REQUEST, carrying a challenge
 * instance id plus teamId and messageId strings. Each setter adds one entry to the inherited
 * request and returns this. BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_ORB_REQUEST : GSTypedRequest<LogChallengeEventRequest_DELETE_ORB_REQUEST,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_ORB_REQUEST() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_ORB_REQUEST");
		}

		public LogChallengeEventRequest_DELETE_ORB_REQUEST SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// The key here is lower-case teamId, and keys are sent exactly as written.
		/// </summary>
		public LogChallengeEventRequest_DELETE_ORB_REQUEST Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_ORB_REQUEST Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
