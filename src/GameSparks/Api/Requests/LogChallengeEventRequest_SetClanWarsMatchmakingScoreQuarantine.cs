/*
 * Builds a challenge event request fixed to the SetClanWarsMatchmakingScoreQuarantine key. Chained
 * setters add the challenge instance id and five long scores, SCORE1 to SCORE5, and the reply is
 * wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine : GSTypedRequest<LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine() : 
				base("LogChallengeEventRequest"){
			// Apart from this key string, the class sends the same fields as
			// LogChallengeEventRequest_SetClanWarsMatchmakingScore, so the eventKey is the only
			// field that tells the two requests apart.
			request.AddString("eventKey", "SetClanWarsMatchmakingScoreQuarantine");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE4( long value )
		{
			request.AddNumber("SCORE4", value);
			return this;
		}
		/// <summary>
		/// Scores are longs, so a caller holding fractional values must round them before setting
		/// them.
		/// </summary>
		public LogChallengeEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE5( long value )
		{
			request.AddNumber("SCORE5", value);
			return this;
		}
	}
}
