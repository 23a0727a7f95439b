using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Has no setters, so the request carries only the base request fields and its event key.
	/// </summary>
	public class LogEventRequest_CHECK_SEASON_END : GSTypedRequest<LogEventRequest_CHECK_SEASON_END, LogEventResponse>
	{
		public LogEventRequest_CHECK_SEASON_END() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CHECK_SEASON_END");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
