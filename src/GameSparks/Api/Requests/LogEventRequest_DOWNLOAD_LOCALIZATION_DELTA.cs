/*
 * Builds a typed request that logs the DOWNLOAD_LOCALIZATION_DELTA event and wraps the reply as a
 * LogEventResponse. It has no setters, so the event key added in the constructor is the only field
 * this class adds.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DOWNLOAD_LOCALIZATION_DELTA : GSTypedRequest<LogEventRequest_DOWNLOAD_LOCALIZATION_DELTA, LogEventResponse>
	{
		public LogEventRequest_DOWNLOAD_LOCALIZATION_DELTA(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added, since AlwaysTrue returns true.
                    request.AddString("eventKey", "DOWNLOAD_LOCALIZATION_DELTA");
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
