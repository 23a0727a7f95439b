/*
 * Builds a typed request that logs the FILL_LEADERBOARD event for a challenge instance and wraps
 * the reply as a LogChallengeEventResponse. Besides the event key set in the constructor, callers
 * can only add the challenge instance ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_FILL_LEADERBOARD : GSTypedRequest<LogChallengeEventRequest_FILL_LEADERBOARD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_FILL_LEADERBOARD(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added, since AlwaysTrue returns true.
                    request.AddString("eventKey", "FILL_LEADERBOARD");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Only the response type is decided here; the raw reply comes from the base class.
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// The ID of the challenge instance that this event applies to
		/// </summary>
		public LogChallengeEventRequest_FILL_LEADERBOARD SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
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
