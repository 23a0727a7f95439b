/*
 * Builds a typed request that logs the DELETE_UPLOAD event for a challenge instance and reads the
 * reply as a LogChallengeEventResponse. The constructor puts the event key into the inherited
 * payload, and SetChallengeInstanceId and Set_uploadId add string fields, each returning the same
 * instance for chaining.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_UPLOAD : GSTypedRequest<LogChallengeEventRequest_DELETE_UPLOAD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_UPLOAD(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            // The condition is always true, so every new instance carries the event key before
            // callers add fields.
            if (AlwaysTrue())
            {
                {
                    request.AddString("eventKey", "DELETE_UPLOAD");
                }
            }

        }

		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The base class supplies the raw reply object; this override only chooses the
			// response type it is wrapped in.
			return new LogChallengeEventResponse((GSData)response);
		}

		/// <summary>
		/// The ID of the challenge instance that this event applies to
		/// </summary>
		public LogChallengeEventRequest_DELETE_UPLOAD SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// uploadId
		/// </summary>
		public LogChallengeEventRequest_DELETE_UPLOAD Set_uploadId( string value )
		{
			// The value is added as a string even if it looks numeric.
			request.AddString( "uploadId", value );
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
