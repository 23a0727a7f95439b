/*
 * Builds a challenge-event request with its event key fixed at construction. Each setter writes
 * one field into the inherited request object and returns this instance, so calls can be chained.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
				

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_ADD_BRIEF_SHIELD : GSTypedRequest<LogChallengeEventRequest_ADD_BRIEF_SHIELD, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_ADD_BRIEF_SHIELD() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "ADD_BRIEF_SHIELD");
		}
		public LogChallengeEventRequest_ADD_BRIEF_SHIELD SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_ADD_BRIEF_SHIELD Set_defenderId( string value )
		{
			request.AddString("defenderId", value);
			return this;
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the raw server reply in the typed challenge-event response for this request.
			return new LogChallengeEventResponse(response);
		}
	}
}
