/*
 * Builds an event request fixed to the SetClanWarsMatchmakingScoreQuarantine key, with no
 * challenge instance id. It carries five long scores, SCORE1 to SCORE5, and wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SetClanWarsMatchmakingScoreQuarantine : GSTypedRequest<LogEventRequest_SetClanWarsMatchmakingScoreQuarantine, LogEventResponse>
	{
		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine() : 
				base("LogEventRequest"){
			// This key is the only field that differs from
			// LogEventRequest_SetClanWarsMatchmakingScore; the score setters match it one for one.
			request.AddString("eventKey", "SetClanWarsMatchmakingScoreQuarantine");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE4( long value )
		{
			request.AddNumber("SCORE4", value);
			return this;
		}
		/// <summary>
		/// Like the other score setters, this returns the same instance, so the five calls chain in
		/// any order.
		/// </summary>
		public LogEventRequest_SetClanWarsMatchmakingScoreQuarantine Set_SCORE5( long value )
		{
			request.AddNumber("SCORE5", value);
			return this;
		}
	}
}
