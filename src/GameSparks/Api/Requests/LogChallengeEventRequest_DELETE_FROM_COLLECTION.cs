/*
 * Builds a LogChallengeEventRequest fixed to the eventKey DELETE_FROM_COLLECTION, carrying a
 * challenge instance id and four string attributes. Each setter adds its entry to the inherited
 * request and returns this, so the calls chain before sending. BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DELETE_FROM_COLLECTION : GSTypedRequest<LogChallengeEventRequest_DELETE_FROM_COLLECTION,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DELETE_FROM_COLLECTION() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DELETE_FROM_COLLECTION");
		}

		public LogChallengeEventRequest_DELETE_FROM_COLLECTION SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// Every attribute here is added with AddString, so fieldValue is sent as text and numeric
		/// values must be converted by the caller first.
		/// </summary>
		public LogChallengeEventRequest_DELETE_FROM_COLLECTION Set_fieldValue( string value )
		{
			request.AddString("fieldValue", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_FROM_COLLECTION Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_FROM_COLLECTION Set_fieldName( string value )
		{
			request.AddString("fieldName", value);
			return this;
		}

		public LogChallengeEventRequest_DELETE_FROM_COLLECTION Set_magicWord( string value )
		{
			request.AddString("magicWord", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
