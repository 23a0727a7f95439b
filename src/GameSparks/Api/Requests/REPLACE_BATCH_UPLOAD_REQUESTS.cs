/*
 * Prepares REPLACE_BATCH_UPLOAD event requests, either as a plain LogEventRequest or as a
 * LogChallengeEventRequest tied to a challenge instance. Each constructor fills in the fixed
 * entries and the eventKey, and Set_batchId adds the batchId string. BuildResponse wraps the reply
 * as a LogEventResponse or a LogChallengeEventResponse respectively.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_REPLACE_BATCH_UPLOAD : GSTypedRequest<LogEventRequest_REPLACE_BATCH_UPLOAD, LogEventResponse>
		{
			
			/// <summary>
			/// Runs before any setter, so the four seeded keys are in place whatever the caller
			/// adds afterwards.
			/// </summary>
			public LogEventRequest_REPLACE_BATCH_UPLOAD() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REPLACE_BATCH_UPLOAD");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			public LogEventRequest_REPLACE_BATCH_UPLOAD Set_batchId(string value)
			{
				request.AddString("batchId", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_REPLACE_BATCH_UPLOAD : GSTypedRequest<LogChallengeEventRequest_REPLACE_BATCH_UPLOAD, LogChallengeEventResponse>
		{
			
			/// <summary>
			/// The base receives LogChallengeEventRequest rather than LogEventRequest; otherwise
			/// the payload seeded below matches the plain variant's.
			/// </summary>
			public LogChallengeEventRequest_REPLACE_BATCH_UPLOAD() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REPLACE_BATCH_UPLOAD");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			public LogChallengeEventRequest_REPLACE_BATCH_UPLOAD SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			/// <summary>
			/// Writes under the same batchId key as the plain variant.
			/// </summary>
			public LogChallengeEventRequest_REPLACE_BATCH_UPLOAD Set_batchId(string value)
			{
				request.AddString("batchId", value);
		
				return this;
			}					


		}
	

}
