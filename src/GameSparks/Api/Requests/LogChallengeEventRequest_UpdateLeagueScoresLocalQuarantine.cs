/*
 * Builds a "LogChallengeEventRequest" with event key UpdateLeagueScoresLocalQuarantine and the
 * same attributes as the UpdateLeagueScoresLocal challenge request: SCORE1 and SCORE2 as numbers,
 * COUNTRY as a string, and an optional challengeInstanceId. Each setter writes one key into the
 * base request data and returns the instance, so Set_SCORE1(5).Set_COUNTRY(code) chains.
 * BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine : GSTypedRequest<LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine() : 
				base("LogChallengeEventRequest"){
			// The event key is the only difference from the UpdateLeagueScoresLocal challenge
			// request.
			request.AddString("eventKey", "UpdateLeagueScoresLocalQuarantine");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// A reply that is not a GSData reaches the response constructor as null through the as
			// cast.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine Set_SCORE1(long value)
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresLocalQuarantine Set_COUNTRY(string value)
		{
			request.AddString("COUNTRY", value);
			return this;
		}

	}
}
