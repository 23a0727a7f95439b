/*
 * Builds a typed request that logs the FIND_SHARD event for a challenge instance and reads the
 * reply as a LogChallengeEventResponse. Apart from the event key added in the constructor, the
 * only settable field is the challenge instance ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_FIND_SHARD : GSTypedRequest<LogChallengeEventRequest_FIND_SHARD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_FIND_SHARD(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always executed, as AlwaysTrue returns true.
                    request.AddString("eventKey", "FIND_SHARD");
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
		public LogChallengeEventRequest_FIND_SHARD SetChallengeInstanceId(string challengeInstanceId)
		{
			// Returns this so the call chains.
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
