/*
 * Builds a "LogEventRequest" with event key UpdateLeagueScoresLocal, holding SCORE1 and SCORE2 as
 * numbers and COUNTRY as a string. The constructor fixes the event key, each setter adds one key
 * and returns the instance, and BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UpdateLeagueScoresLocal : GSTypedRequest<LogEventRequest_UpdateLeagueScoresLocal, LogEventResponse>{

		public LogEventRequest_UpdateLeagueScoresLocal() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "UpdateLeagueScoresLocal");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocal Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocal Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocal Set_COUNTRY(string value)
		{
			// COUNTRY is sent as a string exactly as passed, with no check on its form; leaving it
			// unset sends no COUNTRY key.
			request.AddString("COUNTRY", value);
			return this;
		}

	}
}
