/*
 * Builds a typed request that logs the END_LEADERBOARD_SEASON event for a challenge instance and
 * reads the reply as a LogChallengeEventResponse. The constructor writes the event key into the
 * inherited payload. The setters add the challenge instance ID and two numeric options, force and
 * clearLeaderboards.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_END_LEADERBOARD_SEASON : GSTypedRequest<LogChallengeEventRequest_END_LEADERBOARD_SEASON, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_END_LEADERBOARD_SEASON(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always executed, as AlwaysTrue returns true.
                    request.AddString("eventKey", "END_LEADERBOARD_SEASON");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// The ID of the challenge instance that this event applies to
		/// </summary>
		public LogChallengeEventRequest_END_LEADERBOARD_SEASON SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// force
		/// </summary>
		public LogChallengeEventRequest_END_LEADERBOARD_SEASON Set_force( long value )
		{
			// Both options are sent as long numbers rather than booleans, so Set_force(1) stores 1
			// under "force".
			request.AddNumber( "force", value );
			return this;
		}
		/// <summary>
		/// clearLeaderboards
		/// </summary>
		public LogChallengeEventRequest_END_LEADERBOARD_SEASON Set_clearLeaderboards( long value )
		{
			// Returns this for chaining, like every setter here.
			request.AddNumber( "clearLeaderboards", value );
			return this;
		}

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

    }
}
