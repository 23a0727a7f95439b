/*
 * Builds an event request fixed to the SetClanWarsMatchmakingScore key, with no challenge instance
 * id. It carries up to five long scores under SCORE1 to SCORE5 and wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SetClanWarsMatchmakingScore : GSTypedRequest<LogEventRequest_SetClanWarsMatchmakingScore, LogEventResponse>
	{
		public LogEventRequest_SetClanWarsMatchmakingScore() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SetClanWarsMatchmakingScore");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		/// <summary>
		/// Nothing in this class adds a score key unless its setter is called, so a caller that
		/// sets only SCORE1 sends only that score.
		/// </summary>
		public LogEventRequest_SetClanWarsMatchmakingScore Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScore Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScore Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScore Set_SCORE4( long value )
		{
			request.AddNumber("SCORE4", value);
			return this;
		}
		public LogEventRequest_SetClanWarsMatchmakingScore Set_SCORE5( long value )
		{
			request.AddNumber("SCORE5", value);
			return this;
		}
	}
}
