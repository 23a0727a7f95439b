/*
 * Prepares a LogChallengeEventRequest fixed to the CHANGE_USER_NAME event key. Callers chain the
 * challenge instance id, the target player id and the custom user name onto it. Each setter stores
 * its argument as a string field and returns the same object.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CHANGE_USER_NAME : GSTypedRequest<LogChallengeEventRequest_CHANGE_USER_NAME, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHANGE_USER_NAME() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CHANGE_USER_NAME");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The GSObject is cast to GSData because LogChallengeEventResponse is constructed from
			// GSData.
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CHANGE_USER_NAME SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CHANGE_USER_NAME Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		public LogChallengeEventRequest_CHANGE_USER_NAME Set_customUserName( string value )
		{
			request.AddString("customUserName", value);
			return this;
		}
	}
}
