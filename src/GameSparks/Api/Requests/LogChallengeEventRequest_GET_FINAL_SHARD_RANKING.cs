/*
 * Builds a "LogChallengeEventRequest" keyed to GET_FINAL_SHARD_RANKING whose only settable field
 * is the challenge instance id. BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_FINAL_SHARD_RANKING : GSTypedRequest<LogChallengeEventRequest_GET_FINAL_SHARD_RANKING, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_FINAL_SHARD_RANKING () : base("LogChallengeEventRequest"){
			// The constructor stores the event key, so an instance built with no setter calls
			// still names its event.
			request.AddString("eventKey", "GET_FINAL_SHARD_RANKING");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_FINAL_SHARD_RANKING SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
