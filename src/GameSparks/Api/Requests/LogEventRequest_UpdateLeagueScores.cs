/*
 * Builds a "LogEventRequest" with event key UpdateLeagueScores and numeric attributes SCORE1 and
 * SCORE2, each set by a setter that returns the instance for chaining; the reply is wrapped as a
 * LogEventResponse. Unlike the challenge-event request with the same event key, it has no
 * challenge instance id.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UpdateLeagueScores : GSTypedRequest<LogEventRequest_UpdateLeagueScores, LogEventResponse>{

		public LogEventRequest_UpdateLeagueScores() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "UpdateLeagueScores");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScores Set_SCORE1(long value)
		{
			// Sent as a long number, with no range check.
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScores Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
