/*
 * Creates RETRIEVE_USER_NAME event requests that pass a player id, either as a plain log event or
 * as a challenge log event. The constructor seeds a number 0, two empty GSData objects and the
 * eventKey, and Set_playerID adds the id under the key playerID. BuildResponse wraps the server
 * reply in the response type declared for the class.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_RETRIEVE_USER_NAME : GSTypedRequest<LogEventRequest_RETRIEVE_USER_NAME, LogEventResponse>
		{
			
			public LogEventRequest_RETRIEVE_USER_NAME() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_USER_NAME");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			/// <summary>
			/// The key is spelled playerID with a capital D, and the setter writes it exactly that
			/// way.
			/// </summary>
			public LogEventRequest_RETRIEVE_USER_NAME Set_playerID(string value)
			{
				request.AddString("playerID", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_RETRIEVE_USER_NAME : GSTypedRequest<LogChallengeEventRequest_RETRIEVE_USER_NAME, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_RETRIEVE_USER_NAME() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "RETRIEVE_USER_NAME");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Chainable like the other setters; it has to be called before sending for the
			/// challenge id to be in the payload.
			/// </summary>
			public LogChallengeEventRequest_RETRIEVE_USER_NAME SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_RETRIEVE_USER_NAME Set_playerID(string value)
			{
				request.AddString("playerID", value);
		
				return this;
			}					


		}
	

}
