using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Challenge-bound form with no event fields; beyond the event key, only the challenge instance id is added.
	/// </summary>
	public class LogChallengeEventRequest_CHECK_SEASON_END : GSTypedRequest<LogChallengeEventRequest_CHECK_SEASON_END, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CHECK_SEASON_END() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CHECK_SEASON_END");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// Without this id the request names no challenge instance.
		/// </summary>
		public LogChallengeEventRequest_CHECK_SEASON_END SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
