/*
 * Builds a "LogChallengeEventRequest" with event key UpdateLeagueScoresQuarantine, carrying SCORE1
 * and SCORE2 as numbers and an optional challenge instance id. Each setter adds one key and
 * returns the same instance for chaining, and BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UpdateLeagueScoresQuarantine : GSTypedRequest<LogChallengeEventRequest_UpdateLeagueScoresQuarantine, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UpdateLeagueScoresQuarantine() : 
				base("LogChallengeEventRequest"){
			// Only this key differs from the UpdateLeagueScores challenge request; the attribute
			// setters are the same.
			request.AddString("eventKey", "UpdateLeagueScoresQuarantine");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresQuarantine SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresQuarantine Set_SCORE1(long value)
		{
			// No default is sent for a score the caller does not set.
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresQuarantine Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
