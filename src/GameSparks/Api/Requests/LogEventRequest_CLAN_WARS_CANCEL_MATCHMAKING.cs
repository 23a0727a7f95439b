/*
 * Builds a LogEventRequest keyed to CLAN_WARS_CANCEL_MATCHMAKING in the constructor, whose one
 * event field, the team id, is added by a chainable setter. The reply is wrapped as a
 * LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_CANCEL_MATCHMAKING : GSTypedRequest<LogEventRequest_CLAN_WARS_CANCEL_MATCHMAKING, LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_CANCEL_MATCHMAKING() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_WARS_CANCEL_MATCHMAKING");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_WARS_CANCEL_MATCHMAKING Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
	}
}
