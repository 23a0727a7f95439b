/*
 * Builds the challenge-bound CLAN_WARS_END_CLAN_WAR event request, with its key fixed in the
 * constructor. Callers chain the challenge instance id, the owner team id and the force value. The
 * reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_END_CLAN_WAR");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR Set_ownerTeamId( string value )
		{
			request.AddString("ownerTeamId", value);
			return this;
		}

		/// <summary>
		/// force takes a long and is added with AddNumber, so a value of 1 travels as the number 1
		/// rather than the string "1".
		/// </summary>
		public LogChallengeEventRequest_CLAN_WARS_END_CLAN_WAR Set_force( long value )
		{
			request.AddNumber("force", value);
			return this;
		}
	}
}
