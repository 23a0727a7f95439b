using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Has no setters, so the request carries only the base request fields and the event key.
	/// </summary>
	public class LogEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN : GSTypedRequest<LogEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN, LogEventResponse>
	{
		public LogEventRequest_CLAN_CHAT_UPDATE_LAST_SEEN() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CLAN_CHAT_UPDATE_LAST_SEEN");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
