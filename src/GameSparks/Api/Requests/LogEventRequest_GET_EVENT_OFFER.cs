/*
 * Builds a "LogEventRequest" keyed to GET_EVENT_OFFER with one numeric tier field set by a chained
 * setter, and wraps the reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_EVENT_OFFER : GSTypedRequest<LogEventRequest_GET_EVENT_OFFER, LogEventResponse>
	{
		public LogEventRequest_GET_EVENT_OFFER () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_EVENT_OFFER");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_EVENT_OFFER Set_tier( long value )
		{
			// tier is sent as a long number, and no range check happens here.
			request.AddNumber("tier", value);
			return this;
		}
	}
}
