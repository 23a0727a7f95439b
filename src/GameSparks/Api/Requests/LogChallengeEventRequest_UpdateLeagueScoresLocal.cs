/*
 * Builds a "LogChallengeEventRequest" with event key UpdateLeagueScoresLocal, carrying SCORE1 and
 * SCORE2 as numbers, COUNTRY as a string, and an optional challenge instance id. The constructor
 * writes the event key, each setter writes one key and returns the instance for chaining, and
 * BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UpdateLeagueScoresLocal : GSTypedRequest<LogChallengeEventRequest_UpdateLeagueScoresLocal, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UpdateLeagueScoresLocal() : 
				base("LogChallengeEventRequest"){
			// Besides this key, COUNTRY is the one attribute this class adds over the
			// UpdateLeagueScores challenge request.
			request.AddString("eventKey", "UpdateLeagueScoresLocal");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocal SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocal Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocal Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocal Set_COUNTRY(string value)
		{
			// COUNTRY is sent as a string exactly as passed; no format is checked here.
			request.AddString("COUNTRY", value);
			return this;
		}

	}
}
