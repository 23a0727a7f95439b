/*
 * Builds REQUEST_ORBS event requests that carry a team id, a requested total, a custom message and
 * a cooldown, sent either as a plain log event or as a challenge log event. Each constructor seeds
 * the fixed entries and the eventKey, and the four setters add their values under matching keys.
 * BuildResponse wraps the server reply in the response type given as the class's second generic
 * argument.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_REQUEST_ORBS : GSTypedRequest<LogEventRequest_REQUEST_ORBS, LogEventResponse>
		{
			
			public LogEventRequest_REQUEST_ORBS() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REQUEST_ORBS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			/// <summary>
			/// teamId and customMessage are added as strings, totalRequested and cooldown as long
			/// numbers. If a caller skips a setter, that key is absent, because the constructor
			/// never adds it.
			/// </summary>
			public LogEventRequest_REQUEST_ORBS Set_teamId(string value)
			{
				request.AddString("teamId", value);
		
				return this;
			}					
			public LogEventRequest_REQUEST_ORBS Set_totalRequested(long value)
			{
				request.AddNumber("totalRequested", value);
		
				return this;
			}					
			public LogEventRequest_REQUEST_ORBS Set_customMessage(string value)
			{
				request.AddString("customMessage", value);
		
				return this;
			}					
			/// <summary>
			/// cooldown is a long like totalRequested, and the code checks no range, so zero or
			/// negative values go through as given.
			/// </summary>
			public LogEventRequest_REQUEST_ORBS Set_cooldown(long value)
			{
				request.AddNumber("cooldown", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_REQUEST_ORBS : GSTypedRequest<LogChallengeEventRequest_REQUEST_ORBS, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_REQUEST_ORBS() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REQUEST_ORBS");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Adds challengeInstanceId alongside the same four orb fields the plain request
			/// offers.
			/// </summary>
			public LogChallengeEventRequest_REQUEST_ORBS SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_REQUEST_ORBS Set_teamId(string value)
			{
				request.AddString("teamId", value);
		
				return this;
			}					
			public LogChallengeEventRequest_REQUEST_ORBS Set_totalRequested(long value)
			{
				request.AddNumber("totalRequested", value);
		
				return this;
			}					
			public LogChallengeEventRequest_REQUEST_ORBS Set_customMessage(string value)
			{
				request.AddString("customMessage", value);
		
				return this;
			}					
			public LogChallengeEventRequest_REQUEST_ORBS Set_cooldown(long value)
			{
				request.AddNumber("cooldown", value);
		
				return this;
			}					


		}
	

}
