/*
 * Builds a typed request that logs the FILL_LEADERBOARD event and wraps the reply as a
 * LogEventResponse. It has no setters, so the event key added in the constructor is the only field
 * this class adds.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_FILL_LEADERBOARD : GSTypedRequest<LogEventRequest_FILL_LEADERBOARD, LogEventResponse>
	{
		public LogEventRequest_FILL_LEADERBOARD(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always executed, as AlwaysTrue returns true.
                    request.AddString("eventKey", "FILL_LEADERBOARD");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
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
