/*
 * Builds the challenge-bound CLAN_WARS_ATTACK_STARTED event request, with the event key added in
 * the constructor. Chained setters then add the challenge instance id, the team id as a string and
 * the arena index as a number. The reply comes back as a LogChallengeEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_ATTACK_STARTED");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		/// <summary>
		/// arenaIndex goes through AddNumber, not AddString, so a value such as 2 is sent as the
		/// number 2 rather than the text "2".
		/// </summary>
		public LogChallengeEventRequest_CLAN_WARS_ATTACK_STARTED Set_arenaIndex( long value )
		{
			request.AddNumber("arenaIndex", value);
			return this;
		}
	}
}
