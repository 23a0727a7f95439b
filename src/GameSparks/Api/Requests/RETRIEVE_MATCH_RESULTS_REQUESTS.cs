/*
 * Produces RETRIEVE_MATCH_RESULTS event requests in plain and challenge forms, each with a
 * deleteResults setter that takes a long. Constructors seed the fixed keys and the eventKey in the
 * inherited request, and setters append to it and return this for chaining. BuildResponse wraps
 * the reply in the declared response type.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_RETRIEVE_MATCH_RESULTS : GSTypedRequest<LogEventRequest_RETRIEVE_MATCH_RESULTS, LogEventResponse>
		{
			
			public LogEventRequest_RETRIEVE_MATCH_RESULTS() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_MATCH_RESULTS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			/// <summary>
			/// deleteResults is sent as a number, not a boolean, and any long, such as 0 or 1,
			/// passes through unchecked.
			/// </summary>
			public LogEventRequest_RETRIEVE_MATCH_RESULTS Set_deleteResults(long value)
			{
				request.AddNumber("deleteResults", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_RETRIEVE_MATCH_RESULTS : GSTypedRequest<LogChallengeEventRequest_RETRIEVE_MATCH_RESULTS, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_RETRIEVE_MATCH_RESULTS() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_MATCH_RESULTS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Returns this, so a call such as SetChallengeInstanceId(id).Set_deleteResults(1)
			/// builds the whole challenge payload in one expression.
			/// </summary>
			public LogChallengeEventRequest_RETRIEVE_MATCH_RESULTS SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_RETRIEVE_MATCH_RESULTS Set_deleteResults(long value)
			{
				request.AddNumber("deleteResults", value);
		
				return this;
			}					


		}
	

}
