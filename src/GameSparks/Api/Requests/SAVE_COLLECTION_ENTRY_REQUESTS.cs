/*
 * Builds SAVE_COLLECTION_ENTRY event requests that carry a collection name and a structured entry,
 * in plain and challenge forms. Each constructor seeds the fixed keys and the eventKey.
 * Set_collectionName adds a string and Set_jsonEntry adds a GSData object. BuildResponse wraps the
 * reply in the class's declared response type.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_SAVE_COLLECTION_ENTRY : GSTypedRequest<LogEventRequest_SAVE_COLLECTION_ENTRY, LogEventResponse>
		{
			
			public LogEventRequest_SAVE_COLLECTION_ENTRY() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "SAVE_COLLECTION_ENTRY");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			public LogEventRequest_SAVE_COLLECTION_ENTRY Set_collectionName(string value)
			{
				request.AddString("collectionName", value);
		
				return this;
			}					
			/// <summary>
			/// Unlike the other setters in these files, this one takes a GSData and adds it as a
			/// nested object under jsonEntry rather than as a string or number.
			/// </summary>
			public LogEventRequest_SAVE_COLLECTION_ENTRY Set_jsonEntry(GameSparks.Core.GSData value)
			{
				request.AddObject("jsonEntry", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_SAVE_COLLECTION_ENTRY : GSTypedRequest<LogChallengeEventRequest_SAVE_COLLECTION_ENTRY, LogChallengeEventResponse>
		{
			
			/// <summary>
			/// Seeds the same four entries as the plain variant but passes LogChallengeEventRequest
			/// to the base.
			/// </summary>
			public LogChallengeEventRequest_SAVE_COLLECTION_ENTRY() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "SAVE_COLLECTION_ENTRY");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			public LogChallengeEventRequest_SAVE_COLLECTION_ENTRY SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_SAVE_COLLECTION_ENTRY Set_collectionName(string value)
			{
				request.AddString("collectionName", value);
		
				return this;
			}					
			/// <summary>
			/// Adds the caller's GSData under jsonEntry, as the plain variant does, and returns
			/// this for chaining.
			/// </summary>
			public LogChallengeEventRequest_SAVE_COLLECTION_ENTRY Set_jsonEntry(GameSparks.Core.GSData value)
			{
				request.AddObject("jsonEntry", value);
		
				return this;
			}					


		}
	

}
