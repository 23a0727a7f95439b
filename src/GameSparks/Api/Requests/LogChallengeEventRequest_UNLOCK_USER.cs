/*
 * Builds a "LogChallengeEventRequest" whose event key is UNLOCK_USER, with setters for the
 * challenge instance and the playerIdUnlock attribute, each returning the instance for chaining.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UNLOCK_USER : GSTypedRequest<LogChallengeEventRequest_UNLOCK_USER, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UNLOCK_USER() : 
				base("LogChallengeEventRequest"){
			// The event key is fixed here, and the attribute setters only add data for this one
			// event.
			request.AddString("eventKey", "UNLOCK_USER");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The as cast yields null if the reply is not a GSData, and that null is what
			// LogChallengeEventResponse receives.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UNLOCK_USER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UNLOCK_USER Set_playerIdUnlock(string value)
		{
			request.AddString("playerIdUnlock", value);
			return this;
		}

	}
}
