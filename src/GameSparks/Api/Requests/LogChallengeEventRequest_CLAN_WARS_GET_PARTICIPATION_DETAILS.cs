using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS() : base("LogChallengeEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_GET_PARTICIPATION_DETAILS");
		}
		public LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS SetChallengeInstanceId(string challengeInstanceId){
			request.AddString ("challengeInstanceId", challengeInstanceId);
			return this;
		}
		#if(UNITY_4_6)
		[UnityEngine.Scripting.Preserve]
		#endif
		/// <summary>
		/// Builds a LogChallengeEventResponse object
		/// </summary>
		/// <returns>
		/// a new LogChallengeEventResponse
		/// </returns>
		/// <param name='response'>
		/// The data for the new response
		/// </param>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse ((GSData)response);
		}
		
		public LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		/// Optional parameter which if set, defines what the last seen event was by the player
		public LogChallengeEventRequest_CLAN_WARS_GET_PARTICIPATION_DETAILS Set_lastEventSeen(long value)
		{
		  request.AddNumber ("lastEventSeen", value);
		  return this;
		}
	}
}
