/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_OLD_MESSAGES, with a challenge
 * instance id, two day counts as longs and a typeFilter string. Setters add entries to the
 * inherited request and return this so calls chain. BuildResponse wraps the reply in a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_OLD_MESSAGES : GSTypedRequest<LogChallengeEventRequest_DELETE_OLD_MESSAGES,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_OLD_MESSAGES() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_OLD_MESSAGES");
		}

		public LogChallengeEventRequest_DELETE_OLD_MESSAGES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_DELETE_OLD_MESSAGES Set_expiryDays( long value )
		{
			request.AddNumber("expiryDays", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_OLD_MESSAGES Set_consumedDays( long value )
		{
			request.AddNumber("consumedDays", value);
			return this;
		}

		/// <summary>
		/// The filter is sent as one string value, not a list.
		/// </summary>
		public LogChallengeEventRequest_DELETE_OLD_MESSAGES Set_typeFilter( string value )
		{
			request.AddString("typeFilter", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
