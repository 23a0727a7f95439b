/*
 * Builds a "LogChallengeEventRequest" keyed to GET_EVENT_OFFER that carries a challenge instance
 * id and a numeric tier, each added by a chained setter to the inherited request data.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_EVENT_OFFER : GSTypedRequest<LogChallengeEventRequest_GET_EVENT_OFFER, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_EVENT_OFFER () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_EVENT_OFFER");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_EVENT_OFFER SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_EVENT_OFFER Set_tier( long value )
		{
			// tier is a long sent as a number; for example, Set_tier(2) adds tier with the value
			// 2. No range check is done here, so negative values pass through too.
			request.AddNumber("tier", value);
			return this;
		}
	}
}
