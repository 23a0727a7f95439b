/*
 * Builds a "LogChallengeEventRequest" with event key UpdateLeagueScoresDelta. Its keys and setters
 * match the UpdateLeagueScores challenge request exactly, so only the event key tells the two
 * apart. Setters add SCORE1, SCORE2 or challengeInstanceId to the base request data and return the
 * instance, and the reply becomes a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UpdateLeagueScoresDelta : GSTypedRequest<LogChallengeEventRequest_UpdateLeagueScoresDelta, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UpdateLeagueScoresDelta() : 
				base("LogChallengeEventRequest"){
			// This string is the only thing separating this class from the UpdateLeagueScores
			// challenge request.
			request.AddString("eventKey", "UpdateLeagueScoresDelta");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresDelta SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresDelta Set_SCORE1(long value)
		{
			// Values are added as numbers without any check on sign or size.
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UpdateLeagueScoresDelta Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}
}
