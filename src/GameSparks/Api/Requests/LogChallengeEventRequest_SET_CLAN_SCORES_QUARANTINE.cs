/*
 * Builds a challenge-event request keyed SET_CLAN_SCORES_QUARANTINE with the same three numeric
 * fields as SET_CLAN_SCORES. The eventKey value set in the constructor is the only difference
 * between them, so the two classes must be kept separate for the event to be told apart.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE : GSTypedRequest<LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE() : base("LogChallengeEventRequest"){
			// Only this string separates the request from SET_CLAN_SCORES.
			request.AddString("eventKey", "SET_CLAN_SCORES_QUARANTINE");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		 
		public LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_totalFame( long value )
		{
			request.AddNumber("totalFame", value);
			return this;
		}
		
		public LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_totalPower( long value )
		{
			request.AddNumber("totalPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SET_CLAN_SCORES_QUARANTINE  Set_xp( long value )
		{
			request.AddNumber("xp", value);
			return this;
		}
	}
}
