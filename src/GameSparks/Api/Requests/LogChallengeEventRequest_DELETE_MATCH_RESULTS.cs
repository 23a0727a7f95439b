/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_MATCH_RESULTS, with a challenge
 * instance id, two long attributes and a collectionName string. Setters write into the inherited
 * request and return this for chaining. BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_MATCH_RESULTS : GSTypedRequest<LogChallengeEventRequest_DELETE_MATCH_RESULTS,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_MATCH_RESULTS() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_MATCH_RESULTS");
		}

		public LogChallengeEventRequest_DELETE_MATCH_RESULTS SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// entryCount and expiryDays are added with AddNumber as long. No range check happens here,
		/// so zero or negative values are sent as given.
		/// </summary>
		public LogChallengeEventRequest_DELETE_MATCH_RESULTS Set_entryCount( long value )
		{
			request.AddNumber("entryCount", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_MATCH_RESULTS Set_expiryDays( long value )
		{
			request.AddNumber("expiryDays", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_MATCH_RESULTS Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
