/*
 * Builds a typed request that logs the DELETE_USER_INFO event for a challenge instance, with a
 * LogChallengeEventResponse as its result. The constructor adds the event key to the inherited
 * payload. The setters add the challenge instance ID, a numeric areYouSure field and a target
 * player ID, in whatever order they are called.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_USER_INFO : GSTypedRequest<LogChallengeEventRequest_DELETE_USER_INFO, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_USER_INFO(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            if (AlwaysTrue())
            {
                {
                    // Added unconditionally, since AlwaysTrue returns true.
                    request.AddString("eventKey", "DELETE_USER_INFO");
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
		public LogChallengeEventRequest_DELETE_USER_INFO SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// areYouSure
		/// </summary>
		public LogChallengeEventRequest_DELETE_USER_INFO Set_areYouSure( long value )
		{
			// Sent as a number rather than a string, so Set_areYouSure(1) stores 1 under
			// "areYouSure".
			request.AddNumber( "areYouSure", value );
			return this;
		}
		/// <summary>
		/// targetPlayerId
		/// </summary>
		public LogChallengeEventRequest_DELETE_USER_INFO Set_targetPlayerId( string value )
		{
			// Each setter returns this, so the calls chain.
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
