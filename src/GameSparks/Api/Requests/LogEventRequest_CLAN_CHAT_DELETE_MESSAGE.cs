/*
 * Builds a LogEventRequest keyed to CLAN_CHAT_DELETE_MESSAGE at construction, with chained setters
 * that add the team id and the message id as strings. BuildResponse casts the raw GSObject to
 * GSData and wraps it as a LogEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_CHAT_DELETE_MESSAGE : GSTypedRequest<LogEventRequest_CLAN_CHAT_DELETE_MESSAGE, LogEventResponse>
	{
		public LogEventRequest_CLAN_CHAT_DELETE_MESSAGE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_CHAT_DELETE_MESSAGE");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_CLAN_CHAT_DELETE_MESSAGE Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogEventRequest_CLAN_CHAT_DELETE_MESSAGE Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}
	}
}
