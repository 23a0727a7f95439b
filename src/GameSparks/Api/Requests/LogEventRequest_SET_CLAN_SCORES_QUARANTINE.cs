/*
 * Builds a plain event request keyed SET_CLAN_SCORES_QUARANTINE with the same three numeric fields
 * as SET_CLAN_SCORES. The eventKey value is the only thing that separates the two, and the reply
 * is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_CLAN_SCORES_QUARANTINE : GSTypedRequest<LogEventRequest_SET_CLAN_SCORES_QUARANTINE, LogEventResponse>
	{
		public LogEventRequest_SET_CLAN_SCORES_QUARANTINE() : base("LogEventRequest"){
			// Only this event key separates the request from SET_CLAN_SCORES.
			request.AddString("eventKey", "SET_CLAN_SCORES_QUARANTINE");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		 
		public LogEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_totalFame( long value )
		{
			request.AddNumber("totalFame", value);
			return this;
		}
		
		public LogEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_totalPower( long value )
		{
			request.AddNumber("totalPower", value);
			return this;
		}
		
		public LogEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_xp( long value )
		{
			request.AddNumber("xp", value);
			return this;
		}
	}
}
