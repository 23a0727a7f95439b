/*
 * Builds a "LogEventRequest" with event key UpdateLeagueScoresLocalQuarantine and the same
 * attributes as the UpdateLeagueScoresLocal log event: SCORE1, SCORE2 and COUNTRY. Each setter
 * writes one key into the base request data and returns the instance for chaining, and the reply
 * is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UpdateLeagueScoresLocalQuarantine : GSTypedRequest<LogEventRequest_UpdateLeagueScoresLocalQuarantine, LogEventResponse>{

		public LogEventRequest_UpdateLeagueScoresLocalQuarantine() : 
				base("LogEventRequest"){
			// Only this event key differs from LogEventRequest_UpdateLeagueScoresLocal.
			request.AddString("eventKey", "UpdateLeagueScoresLocalQuarantine");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The as cast hands null to LogEventResponse when the reply is not a GSData.
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocalQuarantine Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocalQuarantine Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UpdateLeagueScoresLocalQuarantine Set_COUNTRY(string value)
		{
			request.AddString("COUNTRY", value);
			return this;
		}

	}
}
