/*
 * Builds an event request fixed to the SET_COLLECTION_ENTRY key, with no challenge instance id.
 * Chained setters add the collection name, entry id and a GSData body, and the reply is wrapped as
 * a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_COLLECTION_ENTRY : GSTypedRequest<LogEventRequest_SET_COLLECTION_ENTRY, LogEventResponse>
	{
		public LogEventRequest_SET_COLLECTION_ENTRY() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_COLLECTION_ENTRY");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		public LogEventRequest_SET_COLLECTION_ENTRY Set_entryId( string value )
		{
			request.AddString("entryId", value);
			return this;
		}
		/// <summary>
		/// The body is added as a nested object rather than as a string.
		/// </summary>
		public LogEventRequest_SET_COLLECTION_ENTRY Set_body( GSData value )
		{
			request.AddObject("body", value);
			return this;
		}
	}
}
