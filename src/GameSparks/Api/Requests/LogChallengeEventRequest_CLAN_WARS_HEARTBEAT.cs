using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_HEARTBEAT : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_HEARTBEAT,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_HEARTBEAT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "CLAN_WARS_HEARTBEAT");
		}
		public LogChallengeEventRequest_CLAN_WARS_HEARTBEAT SetChallengeInstanceId(string challengeInstanceId){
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
		
		public LogChallengeEventRequest_CLAN_WARS_HEARTBEAT Set_ownerTeamId(string value)
		{
		  request.AddString ("ownerTeamId", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_HEARTBEAT Set_force(long value)
		{
		  request.AddNumber ("force", value);
		  return this;
		}
	}
}
