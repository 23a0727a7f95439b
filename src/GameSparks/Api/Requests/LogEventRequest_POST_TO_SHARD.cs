/*
 * Sends a LogEventRequest with the fixed eventKey POST_TO_SHARD and two numeric attributes, SCORE1
 * and SCORE2. BuildResponse returns the reply as a LogEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_POST_TO_SHARD : GSTypedRequest<LogEventRequest_POST_TO_SHARD, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_POST_TO_SHARD() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_TO_SHARD");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The long passes straight to AddNumber, so zero and negative scores are sent as given.
		/// </summary>
		public LogEventRequest_POST_TO_SHARD Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogEventRequest_POST_TO_SHARD Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
    }
}
