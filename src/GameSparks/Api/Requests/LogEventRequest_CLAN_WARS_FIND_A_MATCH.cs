/*
 * Builds a LogEventRequest keyed to CLAN_WARS_FIND_A_MATCH in the constructor. Chained setters add
 * matchmaking power, team id, number to find and maximum power delta. Only the team id is a
 * string; the other three are added as numbers. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_FIND_A_MATCH : GSTypedRequest<LogEventRequest_CLAN_WARS_FIND_A_MATCH, LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_FIND_A_MATCH() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_FIND_A_MATCH");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_WARS_FIND_A_MATCH Set_matchmakingPower( long value )
		{
			request.AddNumber("matchmakingPower", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_FIND_A_MATCH Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_FIND_A_MATCH Set_numberToFind( long value )
		{
			request.AddNumber("numberToFind", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_FIND_A_MATCH Set_maxPowerDelta( long value )
		{
			request.AddNumber("maxPowerDelta", value);
			return this;
		}
	}
}
