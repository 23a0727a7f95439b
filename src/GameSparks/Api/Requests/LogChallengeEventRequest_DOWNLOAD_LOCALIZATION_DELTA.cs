/*
 * Builds a typed request that logs the DOWNLOAD_LOCALIZATION_DELTA event for a challenge instance,
 * with a LogChallengeEventResponse as the result. Apart from the event key added in the
 * constructor, the only field a caller can set is the challenge instance ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DOWNLOAD_LOCALIZATION_DELTA : GSTypedRequest<LogChallengeEventRequest_DOWNLOAD_LOCALIZATION_DELTA, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DOWNLOAD_LOCALIZATION_DELTA(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs every time because AlwaysTrue returns true.
                    request.AddString("eventKey", "DOWNLOAD_LOCALIZATION_DELTA");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The base class passes in the raw reply; this override only chooses its wrapper type.
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// The ID of the challenge instance that this event applies to
		/// </summary>
		public LogChallengeEventRequest_DOWNLOAD_LOCALIZATION_DELTA SetChallengeInstanceId(string challengeInstanceId)
		{
			// Returns this so the call can be chained.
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
