/*
 * Builds a typed request that logs the DELETE_TEAM_INFO event against a challenge instance and
 * turns the reply into a LogChallengeEventResponse. The constructor stamps the event key into the
 * inherited request payload, the chained setters add further fields, and BuildResponse wraps
 * whatever reply the base class hands back.
 */
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_TEAM_INFO : GSTypedRequest<LogChallengeEventRequest_DELETE_TEAM_INFO, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_TEAM_INFO(GameSparksRT gameSparks = null) : 
				base(gameSparks)
		{
            // AlwaysTrue returns true, so the event key is always added during construction,
            // before any setter can run.
            if (AlwaysTrue())
            {
                {
                    request.AddString("eventKey", "DELETE_TEAM_INFO");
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
		public LogChallengeEventRequest_DELETE_TEAM_INFO SetChallengeInstanceId(string challengeInstanceId)
		{
			// Setters return this so calls can be chained, e.g. new
			// LogChallengeEventRequest_DELETE_TEAM_INFO().SetChallengeInstanceId(id).Set_TeamId(team).
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// TeamId
		/// </summary>
		public LogChallengeEventRequest_DELETE_TEAM_INFO Set_TeamId( string value )
		{
			// Stored under the key "TeamId" with a capital T.
			request.AddString( "TeamId", value );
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
