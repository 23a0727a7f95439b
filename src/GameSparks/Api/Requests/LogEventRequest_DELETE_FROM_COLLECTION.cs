/*
 * Builds a LogEventRequest fixed to the eventKey DELETE_FROM_COLLECTION with four string
 * attributes and no challenge instance id. Each setter adds one entry to the inherited request and
 * returns this so calls chain. BuildResponse wraps the reply in a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_DELETE_FROM_COLLECTION : GSTypedRequest<LogEventRequest_DELETE_FROM_COLLECTION,LogEventResponse>
	{
		public LogEventRequest_DELETE_FROM_COLLECTION() : base() {
			requestType = "LogEventRequest";
			request.AddString("eventKey", "DELETE_FROM_COLLECTION");
		}

		/// <summary>
		/// Sent as text via AddString, so numeric values must be converted by the caller first.
		/// </summary>
		public LogEventRequest_DELETE_FROM_COLLECTION Set_fieldValue( string value )
		{
			request.AddString("fieldValue", value);
			return this;
		}

		public LogEventRequest_DELETE_FROM_COLLECTION Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}

		public LogEventRequest_DELETE_FROM_COLLECTION Set_fieldName( string value )
		{
			request.AddString("fieldName", value);
			return this;
		}

		public LogEventRequest_DELETE_FROM_COLLECTION Set_magicWord( string value )
		{
			request.AddString("magicWord", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse(response);
		}
	}
}
