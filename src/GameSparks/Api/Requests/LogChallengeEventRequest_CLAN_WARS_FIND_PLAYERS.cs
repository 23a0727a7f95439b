using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS : GSTypedRequest<LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS() : base("LogChallengeEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_FIND_PLAYERS");
		}
		public LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS SetChallengeInstanceId(string challengeInstanceId){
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
		
		public LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		public LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS Set_playerPower(long value)
		{
		  request.AddNumber ("playerPower", value);
		  return this;
		}
		
		/// Power difference limit
		public LogChallengeEventRequest_CLAN_WARS_FIND_PLAYERS Set_maxPowerDelta(long value)
		{
		  request.AddNumber ("maxPowerDelta", value);
		  return this;
		}
	}
}
