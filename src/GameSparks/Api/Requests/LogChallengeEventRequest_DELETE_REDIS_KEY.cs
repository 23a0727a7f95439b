/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_REDIS_KEY, carrying a challenge
 * instance id and one key string. Setters add entries to the inherited request and return this.
 * BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_REDIS_KEY : GSTypedRequest<LogChallengeEventRequest_DELETE_REDIS_KEY,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_REDIS_KEY() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_REDIS_KEY");
		}

		public LogChallengeEventRequest_DELETE_REDIS_KEY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// The attribute name is key, which is separate from the eventKey entry set in the
		/// constructor.
		/// </summary>
		public LogChallengeEventRequest_DELETE_REDIS_KEY Set_key( string value )
		{
			request.AddString("key", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
