/*
 * Builds a challenge-event request whose event key is set once in the constructor. It takes a
 * challenge instance id and a player id through chainable setters that write into the inherited
 * request object.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
				

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ADMIN_GET_GAME_DATA : GSTypedRequest<LogChallengeEventRequest_ADMIN_GET_GAME_DATA, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ADMIN_GET_GAME_DATA() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ADMIN_GET_GAME_DATA");
		}
		public LogChallengeEventRequest_ADMIN_GET_GAME_DATA SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_ADMIN_GET_GAME_DATA Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Typed response wrapper returned for the server reply to this request.
			return new LogChallengeEventResponse(response);
		}
	}
}
