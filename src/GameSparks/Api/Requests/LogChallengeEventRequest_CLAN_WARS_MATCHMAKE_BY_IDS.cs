using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS() : base("LogChallengeEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_MATCHMAKE_BY_IDS");
		}
		public LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS SetChallengeInstanceId(string challengeInstanceId){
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
		
		public LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_teamId1(string value)
		{
		  request.AddString ("teamId1", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_teamId2(string value)
		{
		  request.AddString ("teamId2", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_MATCHMAKE_BY_IDS Set_tier(long value)
		{
		  request.AddNumber ("tier", value);
		  return this;
		}
	}
}
