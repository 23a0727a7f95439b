/*
 * Creates RESET_MY_ORB_REQUESTS event requests that take no event-specific fields, in a plain
 * log-event form and a challenge form. The constructor alone sets every entry the plain request
 * adds. BuildResponse converts the reply into a LogEventResponse or a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_RESET_MY_ORB_REQUESTS : GSTypedRequest<LogEventRequest_RESET_MY_ORB_REQUESTS, LogEventResponse>
		{
			
			/// <summary>
			/// This class has no setters, so the number 0, the two empty GSData objects and the
			/// eventKey written here are the only entries it adds.
			/// </summary>
			public LogEventRequest_RESET_MY_ORB_REQUESTS() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RESET_MY_ORB_REQUESTS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		

		}
	
		public class LogChallengeEventRequest_RESET_MY_ORB_REQUESTS : GSTypedRequest<LogChallengeEventRequest_RESET_MY_ORB_REQUESTS, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_RESET_MY_ORB_REQUESTS() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RESET_MY_ORB_REQUESTS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// The only setter in this file; it adds the challenge instance id.
			/// </summary>
			public LogChallengeEventRequest_RESET_MY_ORB_REQUESTS SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			

		}
	

}
