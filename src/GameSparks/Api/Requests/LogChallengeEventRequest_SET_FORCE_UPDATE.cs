/*
 * Builds a challenge event request fixed to the SET_FORCE_UPDATE key. Chained string setters add
 * the challenge instance id, gameVersion and forcedUpdate, and the reply is wrapped as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_FORCE_UPDATE : GSTypedRequest<LogChallengeEventRequest_SET_FORCE_UPDATE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_FORCE_UPDATE() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_FORCE_UPDATE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_FORCE_UPDATE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_FORCE_UPDATE Set_gameVersion( string value )
		{
			request.AddString("gameVersion", value);
			return this;
		}
		/// <summary>
		/// forcedUpdate is passed as a string, not a number, so callers must format any flag value
		/// themselves before setting it.
		/// </summary>
		public LogChallengeEventRequest_SET_FORCE_UPDATE Set_forcedUpdate( string value )
		{
			request.AddString("forcedUpdate", value);
			return this;
		}
	}
}
