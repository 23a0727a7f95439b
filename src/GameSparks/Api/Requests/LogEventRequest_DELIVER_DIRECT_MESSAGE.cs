/*
 * Builds a typed request that logs the DELIVER_DIRECT_MESSAGE event without a challenge instance
 * ID and wraps the reply as a LogEventResponse. The constructor writes the event key into the
 * inherited payload. Chained setters add the player IDs, the message text and a delay.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELIVER_DIRECT_MESSAGE : GSTypedRequest<LogEventRequest_DELIVER_DIRECT_MESSAGE, LogEventResponse>
	{
		public LogEventRequest_DELIVER_DIRECT_MESSAGE(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always executed, as AlwaysTrue returns true.
                    request.AddString("eventKey", "DELIVER_DIRECT_MESSAGE");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// playerIDs
		/// </summary>
		public LogEventRequest_DELIVER_DIRECT_MESSAGE Set_playerIDs( string value )
		{
			// All player IDs travel as a single string, unchanged by this class.
			request.AddString( "playerIDs", value );
			return this;
		}

		/// <summary>
		/// messageText
		/// </summary>
		public LogEventRequest_DELIVER_DIRECT_MESSAGE Set_messageText( string value )
		{
			request.AddString( "messageText", value );
			return this;
		}
		
		/// <summary>
		/// delaySeconds
		/// </summary>
		public LogEventRequest_DELIVER_DIRECT_MESSAGE Set_delaySeconds( long value )
		{
			// A long number of seconds, so Set_delaySeconds(30) stores 30.
			request.AddNumber( "delaySeconds", value );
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
