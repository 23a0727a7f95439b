/*
 * Builds a LogEventRequest for eventKey POST_TO_SHARD_2 with SCORE1 and SCORE2 numbers, the same
 * attribute set as the POST_TO_SHARD class; only the key string differs.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_POST_TO_SHARD_2 : GSTypedRequest<LogEventRequest_POST_TO_SHARD_2, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_POST_TO_SHARD_2() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_TO_SHARD_2");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Receives the raw reply; the cast to GSData throws if it is another type.
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_POST_TO_SHARD_2 Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogEventRequest_POST_TO_SHARD_2 Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
    }
}
