/*
 * Builds a typed request that logs the FIX_USERS_FB event and wraps the reply as a
 * LogEventResponse. The constructor adds the event key, and the setters add a numeric areYouSure
 * field and a target player ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_FIX_USERS_FB_ : GSTypedRequest<LogEventRequest_FIX_USERS_FB_, LogEventResponse>
	{
		public LogEventRequest_FIX_USERS_FB_(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // The key has no trailing underscore, unlike the class name, and AlwaysTrue
                    // returns true so it is always added.
                    request.AddString("eventKey", "FIX_USERS_FB");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// areYouSure
		/// </summary>
		public LogEventRequest_FIX_USERS_FB_ Set_areYouSure( long value )
		{
			request.AddNumber( "areYouSure", value );
			return this;
		}

		/// <summary>
		/// targetPlayerID
		/// </summary>
		public LogEventRequest_FIX_USERS_FB_ Set_targetPlayerID( string value )
		{
			// This key is spelled "targetPlayerID" with a capital D, unlike the "targetPlayerId"
			// key used by the other requests.
			request.AddString( "targetPlayerID", value );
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
