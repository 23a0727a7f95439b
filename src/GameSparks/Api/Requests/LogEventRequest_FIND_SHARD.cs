/*
 * Builds a typed request that logs the FIND_SHARD event and wraps the reply as a LogEventResponse.
 * It has no setters, so the constructor's event key is the only field this class adds.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_FIND_SHARD : GSTypedRequest<LogEventRequest_FIND_SHARD, LogEventResponse>
	{
		public LogEventRequest_FIND_SHARD(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs every time because AlwaysTrue returns true.
                    request.AddString("eventKey", "FIND_SHARD");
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
