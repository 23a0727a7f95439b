/*
 * Builds a "LogChallengeEventRequest" with the event key fixed to FIX_USERS_WITHOUT_PASSWORD, plus
 * chained setters for the challenge instance id and an areYouSure field. BuildResponse wraps the
 * reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_FIX_USERS_WITHOUT_PASSWORD : GSTypedRequest<LogChallengeEventRequest_FIX_USERS_WITHOUT_PASSWORD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_FIX_USERS_WITHOUT_PASSWORD () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "FIX_USERS_WITHOUT_PASSWORD");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The "as" cast gives null rather than throwing when the reply object is not a GSData,
			// and that null is what the response constructor receives.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_FIX_USERS_WITHOUT_PASSWORD SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_FIX_USERS_WITHOUT_PASSWORD Set_areYouSure( string value )
		{
			// Unlike the FIX_USERS_FB_ variant, areYouSure is a string in this request.
			request.AddString("areYouSure", value);
			return this;
		}
	}
}
