/*
 * Builds a plain "LogEventRequest", not the challenge variant, with event key
 * FIX_USERS_WITHOUT_PASSWORD and a string areYouSure field. Its reply is wrapped as a
 * LogEventResponse instead of a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_FIX_USERS_WITHOUT_PASSWORD : GSTypedRequest<LogEventRequest_FIX_USERS_WITHOUT_PASSWORD, LogEventResponse>
	{
		public LogEventRequest_FIX_USERS_WITHOUT_PASSWORD () : base("LogEventRequest"){
			request.AddString("eventKey", "FIX_USERS_WITHOUT_PASSWORD");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_FIX_USERS_WITHOUT_PASSWORD Set_areYouSure( string value )
		{
			// There is no challenge instance id setter here, so areYouSure is the only field
			// callers add.
			request.AddString("areYouSure", value);
			return this;
		}
	}
}
