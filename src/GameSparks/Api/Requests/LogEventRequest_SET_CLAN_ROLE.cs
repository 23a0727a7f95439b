/*
 * Builds a plain event request keyed SET_CLAN_ROLE that carries a team id, a target player and a
 * role string, with no challenge instance id. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_CLAN_ROLE : GSTypedRequest<LogEventRequest_SET_CLAN_ROLE, LogEventResponse>
	{
		public LogEventRequest_SET_CLAN_ROLE() : base("LogEventRequest"){
			request.AddString("eventKey", "SET_CLAN_ROLE");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		 
		public LogEventRequest_SET_CLAN_ROLE  Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
		
		public LogEventRequest_SET_CLAN_ROLE  Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		/// <summary>
		/// The role is free text; allowed values are not checked before sending.
		/// </summary>
		public LogEventRequest_SET_CLAN_ROLE  Set_role( string value )
		{
			request.AddString("role", value);
			return this;
		}
	}
}
