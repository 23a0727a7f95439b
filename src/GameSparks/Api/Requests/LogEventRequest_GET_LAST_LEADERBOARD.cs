/*
 * Builds a "LogEventRequest" keyed to GET_LAST_LEADERBOARD with shortCode and countryCode string
 * fields set by chained setters. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_LAST_LEADERBOARD : GSTypedRequest<LogEventRequest_GET_LAST_LEADERBOARD, LogEventResponse>
	{
		public LogEventRequest_GET_LAST_LEADERBOARD () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_LAST_LEADERBOARD");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Through the as cast, a reply that is not a GSData reaches the response constructor
			// as null.
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_LAST_LEADERBOARD Set_shortCode( string value )
		{
			request.AddString("shortCode", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_LAST_LEADERBOARD Set_countryCode( string value )
		{
			// countryCode is independent of shortCode and is added unchanged, with no format check
			// here.
			request.AddString("countryCode", value);
			return this;
		}
	}
}
