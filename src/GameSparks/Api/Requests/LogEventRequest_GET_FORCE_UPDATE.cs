/*
 * Builds a "LogEventRequest" keyed to GET_FORCE_UPDATE with no fields beyond the event key set in
 * the constructor, and wraps the reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_FORCE_UPDATE : GSTypedRequest<LogEventRequest_GET_FORCE_UPDATE, LogEventResponse>
	{
		public LogEventRequest_GET_FORCE_UPDATE () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_FORCE_UPDATE");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
	}
}
