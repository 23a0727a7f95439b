/*
 * Builds a typed request that logs the DELETE_UPLOAD event with no challenge instance ID and wraps
 * the reply as a LogEventResponse. The constructor stamps the event key into the inherited
 * payload, and Set_uploadId adds the upload ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_UPLOAD : GSTypedRequest<LogEventRequest_DELETE_UPLOAD, LogEventResponse>
	{
		public LogEventRequest_DELETE_UPLOAD(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added, since AlwaysTrue returns true.
                    request.AddString("eventKey", "DELETE_UPLOAD");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Chooses LogEventResponse as the wrapper for the raw reply.
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// uploadId
		/// </summary>
		public LogEventRequest_DELETE_UPLOAD Set_uploadId( string value )
		{
			request.AddString( "uploadId", value );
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
