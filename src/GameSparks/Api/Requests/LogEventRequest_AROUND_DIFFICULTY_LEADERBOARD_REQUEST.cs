/*
 * Builds a log-event request for the leaderboard event named in the constructor, with no challenge
 * instance attached. The constructor sets the event key first. Each setter then adds one field to
 * the inherited request object, the short code as a string and the other four as numbers, and
 * returns this instance so calls chain.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	
	public class LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST : GSTypedRequest<LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST, LogEventResponse>
	{
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST() : base("LogEventRequest"){
			request.AddString("eventKey", "AROUND_DIFFICULTY_LEADERBOARD_REQUEST");
		}
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_lbShortCode( string value )
		{
			request.AddString("lbShortCode", value);
			return this;
		}
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_numResults( long value )
		{
			request.AddNumber("numResults", value);
			return this;
		}
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_matchmakingPower( long value )
		{
			request.AddNumber("matchmakingPower", value);
			return this;
		}
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_playerFame( long value )
		{
			request.AddNumber("playerFame", value);
			return this;
		}
		public LogEventRequest_AROUND_DIFFICULTY_LEADERBOARD_REQUEST Set_useShield( long value )
		{
			request.AddNumber("useShield", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The reply is wrapped as a log-event response rather than a challenge-event one.
			return new LogEventResponse(response);
		}
	}
}
