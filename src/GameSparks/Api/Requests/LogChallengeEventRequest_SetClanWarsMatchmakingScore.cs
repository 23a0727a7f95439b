/*
 * Builds a challenge event request fixed to the SetClanWarsMatchmakingScore key. Chained setters
 * add the challenge instance id and up to five long scores under the keys SCORE1 to SCORE5, and
 * the reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SetClanWarsMatchmakingScore : GSTypedRequest<LogChallengeEventRequest_SetClanWarsMatchmakingScore, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore() : 
				base("LogChallengeEventRequest"){
			// This request differs from the Quarantine variant only in this eventKey string; both
			// classes send the same fields.
			request.AddString("eventKey", "SetClanWarsMatchmakingScore");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Each score setter writes one numbered key. Nothing in this class adds a score key unless
		/// its setter is called, so a caller that sets only SCORE1 sends only that score.
		/// </summary>
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore Set_SCORE4( long value )
		{
			request.AddNumber("SCORE4", value);
			return this;
		}
		public LogChallengeEventRequest_SetClanWarsMatchmakingScore Set_SCORE5( long value )
		{
			request.AddNumber("SCORE5", value);
			return this;
		}
	}
}
