/*
 * Sends a LogChallengeEventRequest with the fixed eventKey POST_TO_SHARD, carrying two long
 * scores, SCORE1 and SCORE2, alongside the challenge instance id. BuildResponse hands the reply
 * back typed as LogChallengeEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_TO_SHARD : GSTypedRequest<LogChallengeEventRequest_POST_TO_SHARD, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_POST_TO_SHARD() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_TO_SHARD");
		}
		/// <summary>
		/// Marked NoInlining so the JIT keeps this override as a separate method call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_POST_TO_SHARD SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Any long value, including zero or a negative number, is passed to AddNumber unchanged.
		/// </summary>
		public LogChallengeEventRequest_POST_TO_SHARD Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_SHARD Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
    }
}
