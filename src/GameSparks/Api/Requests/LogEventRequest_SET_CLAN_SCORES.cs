/*
 * Builds a plain event request keyed SET_CLAN_SCORES with three numeric clan totals and no
 * challenge instance id. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_CLAN_SCORES : GSTypedRequest<LogEventRequest_SET_CLAN_SCORES, LogEventResponse>
	{
		public LogEventRequest_SET_CLAN_SCORES() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_CLAN_SCORES");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		 
		public LogEventRequest_SET_CLAN_SCORES  Set_totalFame( long value )
		{
			request.AddNumber("totalFame", value);
			return this;
		}
		
		public LogEventRequest_SET_CLAN_SCORES  Set_totalPower( long value )
		{
			request.AddNumber("totalPower", value);
			return this;
		}
		
		/// <summary>
		/// The key is xp in lower case, which differs from the XP key in SAVE_USER_INFO.
		/// </summary>
		public LogEventRequest_SET_CLAN_SCORES  Set_xp( long value )
		{
			request.AddNumber("xp", value);
			return this;
		}
	}
}
