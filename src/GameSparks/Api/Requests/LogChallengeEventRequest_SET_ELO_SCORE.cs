/*
 * Builds a challenge event request fixed to the SET_ELO_SCORE key, carrying the challenge instance
 * id and one long elo value, and wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_ELO_SCORE : GSTypedRequest<LogChallengeEventRequest_SET_ELO_SCORE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_ELO_SCORE() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_ELO_SCORE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			// The reply object is cast to GSData before wrapping, so this expects that type to
			// come back.
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_ELO_SCORE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_ELO_SCORE Set_elo( long value )
		{
			request.AddNumber("elo", value);
			return this;
		}
	}
}
