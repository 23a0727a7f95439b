/*
 * Builds a typed request that logs the DEVICE_LOG event without a challenge instance ID and wraps
 * the reply as a LogEventResponse. The constructor adds the event key, and two setters add the
 * message and level as strings.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DEVICE_LOG : GSTypedRequest<LogEventRequest_DEVICE_LOG, LogEventResponse>
	{
		public LogEventRequest_DEVICE_LOG(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added because AlwaysTrue returns true.
                    request.AddString("eventKey", "DEVICE_LOG");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// message
		/// </summary>
		public LogEventRequest_DEVICE_LOG Set_message( string value )
		{
			request.AddString( "message", value );
			return this;
		}

		/// <summary>
		/// level
		/// </summary>
		public LogEventRequest_DEVICE_LOG Set_level( string value )
		{
			// The level is free text; no set of allowed values is enforced here.
			request.AddString( "level", value );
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
