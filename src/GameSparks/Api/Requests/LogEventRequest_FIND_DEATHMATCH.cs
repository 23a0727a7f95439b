/*
 * Builds a typed request that logs the FIND_DEATHMATCH event without a challenge instance ID and
 * returns a LogEventResponse. The constructor adds the event key, and chained setters add two
 * numeric scores and a SETUP string.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_FIND_DEATHMATCH : GSTypedRequest<LogEventRequest_FIND_DEATHMATCH, LogEventResponse>
	{
		public LogEventRequest_FIND_DEATHMATCH(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added, since AlwaysTrue returns true.
                    request.AddString("eventKey", "FIND_DEATHMATCH");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// SCORE1
		/// </summary>
		public LogEventRequest_FIND_DEATHMATCH Set_SCORE1( long value )
		{
			// Keys are written in upper case exactly as shown: "SCORE1" here and "SCORE2" below.
			request.AddNumber( "SCORE1", value );
			return this;
		}

		/// <summary>
		/// SCORE2
		/// </summary>
		public LogEventRequest_FIND_DEATHMATCH Set_SCORE2( long value )
		{
			request.AddNumber( "SCORE2", value );
			return this;
		}

		/// <summary>
		/// SETUP
		/// </summary>
		public LogEventRequest_FIND_DEATHMATCH Set_SETUP( string value )
		{
			// Passed through as a plain string.
			request.AddString( "SETUP", value );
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
