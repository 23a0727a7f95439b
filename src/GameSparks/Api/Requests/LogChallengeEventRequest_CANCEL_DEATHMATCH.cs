using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Challenge-bound form with no event fields, so the challenge instance id is the only field
	/// added here beyond the event key.
	/// </summary>
	public class LogChallengeEventRequest_CANCEL_DEATHMATCH : GSTypedRequest<LogChallengeEventRequest_CANCEL_DEATHMATCH, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CANCEL_DEATHMATCH() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CANCEL_DEATHMATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw response as a typed LogChallengeEventResponse.
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CANCEL_DEATHMATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
