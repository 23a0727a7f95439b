/*
 * Builds a challenge event request whose event key is fixed to SET_COLLECTION_ENTRY. Callers add
 * the challenge instance id, collection name, entry id and a structured body through chained
 * setters, and the reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_COLLECTION_ENTRY : GSTypedRequest<LogChallengeEventRequest_SET_COLLECTION_ENTRY, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_COLLECTION_ENTRY() : 
				base("LogChallengeEventRequest"){
			// The key is written right after the base constructor has run, so it is already in the
			// payload before any setter can be called.
			request.AddString("eventKey", "SET_COLLECTION_ENTRY");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_COLLECTION_ENTRY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		public LogChallengeEventRequest_SET_COLLECTION_ENTRY Set_entryId( string value )
		{
			request.AddString("entryId", value);
			return this;
		}
		public LogChallengeEventRequest_SET_COLLECTION_ENTRY Set_body( GSData value )
		{
			// The body goes in as a nested object, not as a string like the other fields.
			request.AddObject("body", value);
			return this;
		}
	}
}
