/*
 * Builds a typed request that logs the DELETE_USER_INFO event with no challenge instance ID and
 * wraps the reply as a LogEventResponse. The constructor adds the event key. The setters add a
 * numeric areYouSure field and a target player ID.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_USER_INFO : GSTypedRequest<LogEventRequest_DELETE_USER_INFO, LogEventResponse>
	{
		public LogEventRequest_DELETE_USER_INFO(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs every time because AlwaysTrue returns true.
                    request.AddString("eventKey", "DELETE_USER_INFO");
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
		public LogEventRequest_DELETE_USER_INFO Set_areYouSure( long value )
		{
			// Sent as a long number, so Set_areYouSure(1) stores 1.
			request.AddNumber( "areYouSure", value );
			return this;
		}

		/// <summary>
		/// targetPlayerId
		/// </summary>
		public LogEventRequest_DELETE_USER_INFO Set_targetPlayerId( string value )
		{
			request.AddString( "targetPlayerId", value );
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
