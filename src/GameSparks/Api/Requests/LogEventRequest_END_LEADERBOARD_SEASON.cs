/*
 * Builds a typed request that logs the END_LEADERBOARD_SEASON event without a challenge instance
 * ID and wraps the reply as a LogEventResponse. The constructor adds the event key, and two
 * setters add the numeric force and clearLeaderboards options.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_END_LEADERBOARD_SEASON : GSTypedRequest<LogEventRequest_END_LEADERBOARD_SEASON, LogEventResponse>
	{
		public LogEventRequest_END_LEADERBOARD_SEASON(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs every time because AlwaysTrue returns true.
                    request.AddString("eventKey", "END_LEADERBOARD_SEASON");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// force
		/// </summary>
		public LogEventRequest_END_LEADERBOARD_SEASON Set_force( long value )
		{
			// Sent as a long rather than a boolean, so Set_force(1) stores 1 under "force".
			request.AddNumber( "force", value );
			return this;
		}

		/// <summary>
		/// clearLeaderboards
		/// </summary>
		public LogEventRequest_END_LEADERBOARD_SEASON Set_clearLeaderboards( long value )
		{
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
