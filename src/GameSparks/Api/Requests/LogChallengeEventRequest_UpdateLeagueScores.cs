/*
 * Builds a "LogChallengeEventRequest" with event key UpdateLeagueScores, two numeric attributes
 * SCORE1 and SCORE2, and an optional challenge instance id. Each setter adds one key to the base
 * request data and returns the same instance, and BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UpdateLeagueScores : GSTypedRequest<LogChallengeEventRequest_UpdateLeagueScores, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UpdateLeagueScores() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "UpdateLeagueScores");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScores SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScores Set_SCORE1(long value)
		{
			// Scores are sent as long numbers. A caller that sets only SCORE1 sends a request
			// without a SCORE2 key, since nothing here supplies a default.
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScores Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
