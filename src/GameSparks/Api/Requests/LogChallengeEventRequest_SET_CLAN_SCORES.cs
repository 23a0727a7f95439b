/*
 * Builds a challenge-event request keyed SET_CLAN_SCORES with three numeric clan totals set by
 * chained setters. The reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_CLAN_SCORES : GSTypedRequest<LogChallengeEventRequest_SET_CLAN_SCORES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_CLAN_SCORES() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_CLAN_SCORES");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		 
		public LogChallengeEventRequest_SET_CLAN_SCORES SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// All three score setters use AddNumber with long values; the key here is xp in lower
		/// case, unlike the XP key in SAVE_USER_INFO.
		/// </summary>
		public LogChallengeEventRequest_SET_CLAN_SCORES  Set_totalFame( long value )
		{
			request.AddNumber("totalFame", value);
			return this;
		}
		
		public LogChallengeEventRequest_SET_CLAN_SCORES  Set_totalPower( long value )
		{
			request.AddNumber("totalPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SET_CLAN_SCORES  Set_xp( long value )
		{
			request.AddNumber("xp", value);
			return this;
		}
	}
}
