/*
 * Builds a "LogEventRequest" keyed to GET_FINAL_SHARD_RANKING with no fields beyond the event key,
 * which the constructor stores. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_FINAL_SHARD_RANKING : GSTypedRequest<LogEventRequest_GET_FINAL_SHARD_RANKING, LogEventResponse>
	{
		public LogEventRequest_GET_FINAL_SHARD_RANKING () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_FINAL_SHARD_RANKING");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}
	}
}
