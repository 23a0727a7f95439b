/*
 * Builds the challenge-bound CLAN_WARS_CANCEL_MATCHMAKING event request, whose event key is added
 * at construction. Its one event field is the team id, set alongside the challenge instance id
 * through setters that return this so they chain. BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_CANCEL_MATCHMAKING : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_CANCEL_MATCHMAKING, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_CANCEL_MATCHMAKING() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_CANCEL_MATCHMAKING");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CLAN_WARS_CANCEL_MATCHMAKING SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_CANCEL_MATCHMAKING Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
	}
}
