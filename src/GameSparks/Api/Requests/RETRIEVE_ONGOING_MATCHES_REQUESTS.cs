/*
 * Builds RETRIEVE_ONGOING_MATCHES event requests, plain or tied to a challenge instance, with one
 * wantToDeleteResults field. Each constructor writes the fixed entries and the eventKey, and the
 * setters add to the same inherited request and return this. BuildResponse casts the reply to
 * GSData to create the matching response.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_RETRIEVE_ONGOING_MATCHES : GSTypedRequest<LogEventRequest_RETRIEVE_ONGOING_MATCHES, LogEventResponse>
		{
			
			public LogEventRequest_RETRIEVE_ONGOING_MATCHES() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_ONGOING_MATCHES");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Unlike deleteResults in the match-results request, this flag is passed as a string,
			/// so the value is sent exactly as the caller writes it.
			/// </summary>
			public LogEventRequest_RETRIEVE_ONGOING_MATCHES Set_wantToDeleteResults(string value)
			{
				request.AddString("wantToDeleteResults", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_RETRIEVE_ONGOING_MATCHES : GSTypedRequest<LogChallengeEventRequest_RETRIEVE_ONGOING_MATCHES, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_RETRIEVE_ONGOING_MATCHES() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_ONGOING_MATCHES");
			}
			
			/// <summary>
			/// Yields a LogChallengeEventResponse, matching the class's second generic argument.
			/// </summary>
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			public LogChallengeEventRequest_RETRIEVE_ONGOING_MATCHES SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			/// <summary>
			/// Writes the same key as the plain variant's setter.
			/// </summary>
			public LogChallengeEventRequest_RETRIEVE_ONGOING_MATCHES Set_wantToDeleteResults(string value)
			{
				request.AddString("wantToDeleteResults", value);
		
				return this;
			}					


		}
	

}
