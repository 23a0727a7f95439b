/*
 * Builds a "LogEventRequest" with event key UpdateLeagueScoresDelta. Setters add SCORE1 and SCORE2
 * as numbers and return the instance, and the reply becomes a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UpdateLeagueScoresDelta : GSTypedRequest<LogEventRequest_UpdateLeagueScoresDelta, LogEventResponse>{

		public LogEventRequest_UpdateLeagueScoresDelta() : 
				base("LogEventRequest"){
			// This key is all that separates the class from LogEventRequest_UpdateLeagueScores,
			// whose setters are identical; no setter here sends a challenge instance id.
			request.AddString("eventKey", "UpdateLeagueScoresDelta");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresDelta Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresDelta Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
