/*
 * Builds a typed request that logs the DONATE_ORBS event without a challenge instance ID and
 * returns a LogEventResponse. The constructor writes the event key into the inherited payload.
 * Chained setters add the team, target player, orb colour and message ID as strings, and
 * orbsDonated and maxDonations as numbers. None of the values are checked against each other.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DONATE_ORBS : GSTypedRequest<LogEventRequest_DONATE_ORBS, LogEventResponse>
	{
		public LogEventRequest_DONATE_ORBS(GameSparksRT gameSparks = null) : 
		        base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs on every construction, as AlwaysTrue returns true.
                    request.AddString("eventKey", "DONATE_ORBS");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData) response);
		}

	
		/// <summary>
		/// teamId
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_teamId( string value )
		{
			request.AddString( "teamId", value );
			return this;
		}

		/// <summary>
		/// targetPlayerId
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_targetPlayerId( string value )
		{
			request.AddString( "targetPlayerId", value );
			return this;
		}

		/// <summary>
		/// orbColor
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_orbColor( string value )
		{
			request.AddString( "orbColor", value );
			return this;
		}

		/// <summary>
		/// orbsDonated
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_orbsDonated( long value )
		{
			// Accepts any long, including zero or negative values, so Set_orbsDonated(3) stores 3.
			request.AddNumber( "orbsDonated", value );
			return this;
		}

		/// <summary>
		/// messageId
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_messageId( string value )
		{
			// Returns this so the setters chain in any order.
			request.AddString( "messageId", value );
			return this;
		}

		/// <summary>
		/// maxDonations
		/// </summary>
		public LogEventRequest_DONATE_ORBS Set_maxDonations( long value )
		{
			request.AddNumber( "maxDonations", value );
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
