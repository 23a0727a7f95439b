/*
 * Builds a challenge-event request for the leaderboard event named in the constructor, carrying a
 * leaderboard short code and four numeric values. The constructor fixes the request type and event
 * key before any setter runs. Each setter then adds one field to the inherited request object and
 * returns this instance, so a caller chains the setters it needs and sends the result.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
				

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST : GSTypedRequest<LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "AROUND_DIFFICULTY_LEADERBOARD_REQUEST");
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_lbShortCode( string value )
		{
			request.AddString("lbShortCode", value);
			return this;
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_numResults( long value )
		{
			// The numeric setters take a long and store it with AddNumber, while the short code
			// and instance id go in as strings.
			request.AddNumber("numResults", value);
			return this;
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_matchmakingPower( long value )
		{
			request.AddNumber("matchmakingPower", value);
			return this;
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_playerFame( long value )
		{
			request.AddNumber("playerFame", value);
			return this;
		}
		public LogChallengeEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_useShield( long value )
		{
			request.AddNumber("useShield", value);
			return this;
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
