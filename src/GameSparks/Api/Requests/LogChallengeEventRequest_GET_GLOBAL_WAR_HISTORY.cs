using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY : GSTypedRequest<LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY() : base("LogChallengeEventRequest"){
			request.AddString ("eventKey", "GET_GLOBAL_WAR_HISTORY");
		}
		public LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY SetChallengeInstanceId(string challengeInstanceId){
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
		
		/// Amount of history entries to return, max 50
		public LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY Set_entryCount(long value)
		{
		  request.AddNumber ("entryCount", value);
		  return this;
		}
		
		/// Offset, can be used to create pages
		public LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY Set_offset(long value)
		{
		  request.AddNumber ("offset", value);
		  return this;
		}
		
		/// Optionally limit for different day lengths, 0 or omitted to use default of 30
		public LogChallengeEventRequest_GET_GLOBAL_WAR_HISTORY Set_maxDays(long value)
		{
		  request.AddNumber ("maxDays", value);
		  return this;
		}
	}
}
