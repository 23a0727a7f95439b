using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Has no setters, so the request carries only the base request fields and the event key.
	/// </summary>
	public class LogEventRequest_CANCEL_DEATHMATCH : GSTypedRequest<LogEventRequest_CANCEL_DEATHMATCH, LogEventResponse>
	{
		public LogEventRequest_CANCEL_DEATHMATCH() : base("LogEventRequest")
		{
			request.AddString("eventKey", "CANCEL_DEATHMATCH");
		}
		/// <summary>
		/// The raw response object is cast to GSData and wrapped so callers get a typed
		/// LogEventResponse.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
