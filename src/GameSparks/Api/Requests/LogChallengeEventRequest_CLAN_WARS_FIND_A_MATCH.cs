/*
 * Builds the challenge-bound CLAN_WARS_FIND_A_MATCH event request, with the event key fixed by the
 * constructor. Chained setters add the challenge instance id and four event fields. Only the team
 * id is a string; matchmaking power, number to find and maximum power delta are added as numbers.
 * BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_FIND_A_MATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH Set_matchmakingPower( long value )
		{
			request.AddNumber("matchmakingPower", value);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		/// <summary>
		/// Takes a long, so a count such as 3 is sent as the number 3.
		/// </summary>
		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH Set_numberToFind( long value )
		{
			request.AddNumber("numberToFind", value);
			return this;
		}

		public LogChallengeEventRequest_CLAN_WARS_FIND_A_MATCH Set_maxPowerDelta( long value )
		{
			request.AddNumber("maxPowerDelta", value);
			return this;
		}
	}
}
