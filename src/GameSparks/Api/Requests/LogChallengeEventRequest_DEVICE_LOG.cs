/*
 * Builds a typed request that logs the DEVICE_LOG event for a challenge instance and returns a
 * LogChallengeEventResponse. The constructor tags the inherited payload with the event key. The
 * setters add the challenge instance ID, a message and a level, each as a string field.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DEVICE_LOG : GSTypedRequest<LogChallengeEventRequest_DEVICE_LOG, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DEVICE_LOG(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Always executed, since AlwaysTrue returns true, so the key is in place
                    // before any setter values.
                    request.AddString("eventKey", "DEVICE_LOG");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Only picks the response type; the raw reply comes from the base class.
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// The ID of the challenge instance that this event applies to
		/// </summary>
		public LogChallengeEventRequest_DEVICE_LOG SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// message
		/// </summary>
		public LogChallengeEventRequest_DEVICE_LOG Set_message( string value )
		{
			request.AddString( "message", value );
			return this;
		}
		/// <summary>
		/// level
		/// </summary>
		public LogChallengeEventRequest_DEVICE_LOG Set_level( string value )
		{
			// The level is passed through as free text, with no check against a fixed set of
			// values.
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
