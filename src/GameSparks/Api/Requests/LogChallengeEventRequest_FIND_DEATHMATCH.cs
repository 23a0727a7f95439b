/*
 * Builds a typed request that logs the FIND_DEATHMATCH event for a challenge instance, with a
 * LogChallengeEventResponse as its result. The constructor adds the event key to the inherited
 * payload. Chained setters add the challenge instance ID, two numeric scores and a SETUP string.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_FIND_DEATHMATCH : GSTypedRequest<LogChallengeEventRequest_FIND_DEATHMATCH, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_FIND_DEATHMATCH(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Runs on every construction because AlwaysTrue returns true.
                    request.AddString("eventKey", "FIND_DEATHMATCH");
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
		public LogChallengeEventRequest_FIND_DEATHMATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// SCORE1
		/// </summary>
		public LogChallengeEventRequest_FIND_DEATHMATCH Set_SCORE1( long value )
		{
			// Keys are written in upper case exactly as shown: this setter writes "SCORE1" and the
			// next writes "SCORE2".
			request.AddNumber( "SCORE1", value );
			return this;
		}
		/// <summary>
		/// SCORE2
		/// </summary>
		public LogChallengeEventRequest_FIND_DEATHMATCH Set_SCORE2( long value )
		{
			request.AddNumber( "SCORE2", value );
			return this;
		}
		/// <summary>
		/// SETUP
		/// </summary>
		public LogChallengeEventRequest_FIND_DEATHMATCH Set_SETUP( string value )
		{
			// The SETUP value is a plain string, passed through unchanged.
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
