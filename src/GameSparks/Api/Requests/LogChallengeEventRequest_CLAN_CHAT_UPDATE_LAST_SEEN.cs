using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Challenge-bound form with no event fields; only the event key and the challenge instance id are added.
	/// </summary>
	public class LogChallengeEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN : GSTypedRequest<LogChallengeEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_CHAT_UPDATE_LAST_SEEN");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// Sets the challenge the event is logged against.
		/// </summary>
		public LogChallengeEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
