/*
 * Builds a LogChallengeEventRequest for the POST_TO_SHARD_2 event key, with the same shape as the
 * POST_TO_SHARD class: a challenge instance id plus SCORE1 and SCORE2 numbers. Each value is added
 * to the inherited request, and the setter returns the instance for chaining.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_TO_SHARD_2 : GSTypedRequest<LogChallengeEventRequest_POST_TO_SHARD_2, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// Only the event key literal sets this class apart; the request type name passed to base
		/// is the same as in the other challenge event classes.
		/// </summary>
		public LogChallengeEventRequest_POST_TO_SHARD_2() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_TO_SHARD_2");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_POST_TO_SHARD_2 SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_SHARD_2 Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_SHARD_2 Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
    }
}
