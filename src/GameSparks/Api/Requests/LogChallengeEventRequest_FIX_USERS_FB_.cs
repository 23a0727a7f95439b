/*
 * Builds a typed "LogChallengeEventRequest" whose event key is fixed to FIX_USERS_FB_. Callers can
 * add a challenge instance id, a numeric areYouSure value and a target player id through chained
 * setters. The constructor stores the key, each setter adds one field to the inherited request
 * data, and BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_FIX_USERS_FB_ : GSTypedRequest<LogChallengeEventRequest_FIX_USERS_FB_, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_FIX_USERS_FB_ () : base("LogChallengeEventRequest"){
			// The event key is written once here, so every instance carries it before any setter
			// runs.
			request.AddString("eventKey", "FIX_USERS_FB_");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_FIX_USERS_FB_ SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_FIX_USERS_FB_ Set_areYouSure( long value )
		{
			// Here areYouSure goes in as a long number, not a string.
			request.AddNumber("areYouSure", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_FIX_USERS_FB_ Set_targetPlayerID( string value )
		{
			request.AddString("targetPlayerID", value);
			return this;
		}
	}
}
