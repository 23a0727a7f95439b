/*
 * Builds a "LogChallengeEventRequest" keyed to GET_CREATION_DATE. Apart from the fixed event key,
 * the only field callers can add is the challenge instance id, and the reply is wrapped as a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_CREATION_DATE : GSTypedRequest<LogChallengeEventRequest_GET_CREATION_DATE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_CREATION_DATE () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_CREATION_DATE");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_CREATION_DATE SetChallengeInstanceId( string challengeInstanceId )
		{
			// Returning this lets the setter be chained with further calls on the same instance.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
