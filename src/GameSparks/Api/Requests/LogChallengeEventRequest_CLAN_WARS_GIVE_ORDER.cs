using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER() : base("LogChallengeEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_GIVE_ORDER");
		}
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER SetChallengeInstanceId(string challengeInstanceId){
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
		
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER Set_orderType(long value)
		{
		  request.AddNumber ("orderType", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER Set_targetIndex(long value)
		{
		  request.AddNumber ("targetIndex", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_GIVE_ORDER Set_extraData(string value)
		{
		  request.AddString ("extraData", value);
		  return this;
		}
	}
}
