/*
 * Builds a LogChallengeEventRequest whose eventKey is fixed to DEBUG_REBUILD_CLAN_LEADERBOARD.
 * Chained setters each write one named entry into the inherited request object and return this.
 * BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD : GSTypedRequest<LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD() : base() {
			// The event key must match the challenge event short code configured on the
			// server; a mismatch routes the event nowhere.
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DEBUG_REBUILD_CLAN_LEADERBOARD");
		}

		/// <summary>
		/// Sent as a string under challengeInstanceId. This key is what the challenge form adds
		/// over the plain LogEventRequest classes.
		/// </summary>
		public LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Numbers go through AddNumber as long. The key string is the attribute name that gets
		/// sent, so it must stay as written.
		/// </summary>
		public LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_minSeasonIndex( long value )
		{
			request.AddNumber("minSeasonIndex", value);
			return this;
		}

		public LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_entryCount( long value )
		{
			request.AddNumber("entryCount", value);
			return this;
		}

		public LogChallengeEventRequest_DEBUG_REBUILD_CLAN_LEADERBOARD Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
