/*
 * Builds a LogEventRequest keyed to CLAN_WARS_FIND_PLAYERS in the constructor. Chained setters add
 * the team id as a string and player power and maximum power delta as numbers, each returning
 * this. BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_FIND_PLAYERS : GSTypedRequest<LogEventRequest_CLAN_WARS_FIND_PLAYERS, LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_FIND_PLAYERS() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_FIND_PLAYERS");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_WARS_FIND_PLAYERS Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_FIND_PLAYERS Set_playerPower( long value )
		{
			request.AddNumber("playerPower", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_FIND_PLAYERS Set_maxPowerDelta( long value )
		{
			request.AddNumber("maxPowerDelta", value);
			return this;
		}
	}
}
