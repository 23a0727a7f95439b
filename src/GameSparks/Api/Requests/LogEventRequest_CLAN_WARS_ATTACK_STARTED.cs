/*
 * Builds a LogEventRequest keyed to CLAN_WARS_ATTACK_STARTED in the constructor. Chained setters
 * add the team id as a string and the arena index as a number, each returning this. The reply is
 * wrapped as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_ATTACK_STARTED : GSTypedRequest<LogEventRequest_CLAN_WARS_ATTACK_STARTED, LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_ATTACK_STARTED() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_ATTACK_STARTED");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_WARS_ATTACK_STARTED Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_ATTACK_STARTED Set_arenaIndex( long value )
		{
			request.AddNumber("arenaIndex", value);
			return this;
		}
	}
}
