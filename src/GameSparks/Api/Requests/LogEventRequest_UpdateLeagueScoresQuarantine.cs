/*
 * Builds a "LogEventRequest" with event key UpdateLeagueScoresQuarantine and numeric attributes
 * SCORE1 and SCORE2, set by chaining setters; the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UpdateLeagueScoresQuarantine : GSTypedRequest<LogEventRequest_UpdateLeagueScoresQuarantine, LogEventResponse>{

		public LogEventRequest_UpdateLeagueScoresQuarantine() : 
				base("LogEventRequest"){
			// The event key is the one difference from LogEventRequest_UpdateLeagueScores.
			request.AddString("eventKey", "UpdateLeagueScoresQuarantine");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresQuarantine Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresQuarantine Set_SCORE2(long value)
		{
			// Scores are longs added as numbers; an unset score is simply absent from the request.
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
