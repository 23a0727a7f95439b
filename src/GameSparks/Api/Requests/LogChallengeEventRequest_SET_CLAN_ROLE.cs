/*
 * Builds a challenge-event request keyed SET_CLAN_ROLE that carries a team id, a target player and
 * a role, each added by a chained setter. The reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_CLAN_ROLE : GSTypedRequest<LogChallengeEventRequest_SET_CLAN_ROLE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_CLAN_ROLE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_CLAN_ROLE");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		 
		/// <summary>
		/// Must be set for the event to be tied to a challenge instance; nothing here checks that
		/// it was called.
		/// </summary>
		public LogChallengeEventRequest_SET_CLAN_ROLE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_SET_CLAN_ROLE  Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SET_CLAN_ROLE  Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		/// <summary>
		/// The role is sent as free text, so any allowed values are not checked here.
		/// </summary>
		public LogChallengeEventRequest_SET_CLAN_ROLE  Set_role( string value )
		{
			request.AddString("role", value);
			return this;
		}
	}
}
