/*
 * Builds an event request fixed to the SET_ELO_SCORE key, with no challenge instance id. One
 * chained setter adds a long elo number, and the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_ELO_SCORE : GSTypedRequest<LogEventRequest_SET_ELO_SCORE, LogEventResponse>
	{
		public LogEventRequest_SET_ELO_SCORE() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_ELO_SCORE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_ELO_SCORE Set_elo( long value )
		{
			request.AddNumber("elo", value);
			return this;
		}
	}
}
