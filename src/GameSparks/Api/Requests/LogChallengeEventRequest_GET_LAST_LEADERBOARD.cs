/*
 * Builds a "LogChallengeEventRequest" keyed to GET_LAST_LEADERBOARD that carries a challenge
 * instance id, a shortCode and a countryCode. All three are strings added by chained setters to
 * the inherited request data, and the reply is wrapped as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_LAST_LEADERBOARD : GSTypedRequest<LogChallengeEventRequest_GET_LAST_LEADERBOARD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_LAST_LEADERBOARD () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_LAST_LEADERBOARD");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Because of the as cast, a reply that is not a GSData is passed on as null.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_LAST_LEADERBOARD SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_LAST_LEADERBOARD Set_shortCode( string value )
		{
			// shortCode and countryCode are independent fields: setting one does not require the
			// other, and neither is checked for format here.
			request.AddString("shortCode", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_LAST_LEADERBOARD Set_countryCode( string value )
		{
			request.AddString("countryCode", value);
			return this;
		}
	}
}
