/*
 * Builds a typed request that logs the DELIVER_DIRECT_MESSAGE event for a challenge instance and
 * wraps the reply as a LogChallengeEventResponse. The constructor writes the event key into the
 * inherited payload. Chained setters then add the challenge instance ID, the player IDs, the
 * message text and a delay in seconds.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE : GSTypedRequest<LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs on every construction because AlwaysTrue returns true.
                    request.AddString("eventKey", "DELIVER_DIRECT_MESSAGE");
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
		public LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// playerIDs
		/// </summary>
		public LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE Set_playerIDs( string value )
		{
			// The player IDs go in as one string, and this class does not split or check them.
			request.AddString( "playerIDs", value );
			return this;
		}
		/// <summary>
		/// messageText
		/// </summary>
		public LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE Set_messageText( string value )
		{
			request.AddString( "messageText", value );
			return this;
		}
		/// <summary>
		/// delaySeconds
		/// </summary>
		public LogChallengeEventRequest_DELIVER_DIRECT_MESSAGE Set_delaySeconds( long value )
		{
			// Stored as a long number, so Set_delaySeconds(60) puts 60 under "delaySeconds".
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
