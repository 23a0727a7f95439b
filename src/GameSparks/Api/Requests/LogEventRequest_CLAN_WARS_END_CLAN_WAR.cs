/*
 * Builds a LogEventRequest keyed to CLAN_WARS_END_CLAN_WAR in the constructor. Chained setters add
 * the owner team id as a string and force as a number, and BuildResponse wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_END_CLAN_WAR : GSTypedRequest<LogEventRequest_CLAN_WARS_END_CLAN_WAR, LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_END_CLAN_WAR() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_END_CLAN_WAR");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_WARS_END_CLAN_WAR Set_ownerTeamId( string value )
		{
			request.AddString("ownerTeamId", value);
			return this;
		}

		public LogEventRequest_CLAN_WARS_END_CLAN_WAR Set_force( long value )
		{
			request.AddNumber("force", value);
			return this;
		}
	}
}
