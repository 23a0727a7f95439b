/*
 * Builds a "LogEventRequest" keyed to GET_CREATION_DATE that has no settable fields beyond the
 * event key the constructor stores. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_CREATION_DATE : GSTypedRequest<LogEventRequest_GET_CREATION_DATE, LogEventResponse>
	{
		public LogEventRequest_GET_CREATION_DATE () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_CREATION_DATE");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
	}
}
