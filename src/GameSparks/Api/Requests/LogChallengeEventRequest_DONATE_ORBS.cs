/*
 * Builds a typed request that logs the DONATE_ORBS event for a challenge instance and wraps the
 * reply as a LogChallengeEventResponse. The constructor writes the event key into the inherited
 * payload. Chained setters add string fields for the team, target player, orb colour and message
 * ID, and numeric fields for the orbs donated and the donation cap. Nothing here checks that the
 * fields agree, such as orbsDonated against maxDonations; the values go out as set.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DONATE_ORBS : GSTypedRequest<LogChallengeEventRequest_DONATE_ORBS, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DONATE_ORBS(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always added, since AlwaysTrue returns true.
                    request.AddString("eventKey", "DONATE_ORBS");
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
		public LogChallengeEventRequest_DONATE_ORBS SetChallengeInstanceId(string challengeInstanceId)
		{
			// Returns this so the call chains with the other setters.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// teamId
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_teamId( string value )
		{
			request.AddString( "teamId", value );
			return this;
		}
		/// <summary>
		/// targetPlayerId
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_targetPlayerId( string value )
		{
			request.AddString( "targetPlayerId", value );
			return this;
		}
		/// <summary>
		/// orbColor
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_orbColor( string value )
		{
			request.AddString( "orbColor", value );
			return this;
		}
		/// <summary>
		/// orbsDonated
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_orbsDonated( long value )
		{
			// Any long is accepted, including zero or negative values.
			request.AddNumber( "orbsDonated", value );
			return this;
		}
		/// <summary>
		/// messageId
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_messageId( string value )
		{
			request.AddString( "messageId", value );
			return this;
		}
		/// <summary>
		/// maxDonations
		/// </summary>
		public LogChallengeEventRequest_DONATE_ORBS Set_maxDonations( long value )
		{
			// Like orbsDonated, this is sent as a number, so Set_maxDonations(5) stores 5.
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
