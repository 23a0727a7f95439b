/*
 * Assembles REPLACE_PLAYER_FILES event requests that name a source player through
 * Set_sourcePlayerId, in a plain log-event form and a challenge form. Both constructors seed
 * notEmptyNumber, notEmptyObject, data and eventKey. Setters append keys to the same inherited
 * request object and return it for chaining. BuildResponse produces the typed response the class
 * is declared with.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_REPLACE_PLAYER_FILES : GSTypedRequest<LogEventRequest_REPLACE_PLAYER_FILES, LogEventResponse>
		{
			
			public LogEventRequest_REPLACE_PLAYER_FILES() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REPLACE_PLAYER_FILES");
			}
			
			/// <summary>
			/// Casts the raw GSObject reply to GSData before wrapping it in a LogEventResponse.
			/// </summary>
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			public LogEventRequest_REPLACE_PLAYER_FILES Set_sourcePlayerId(string value)
			{
				request.AddString("sourcePlayerId", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_REPLACE_PLAYER_FILES : GSTypedRequest<LogChallengeEventRequest_REPLACE_PLAYER_FILES, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_REPLACE_PLAYER_FILES() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REPLACE_PLAYER_FILES");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Only the challenge variant accepts a challengeInstanceId; the value is stored as a
			/// string under that key.
			/// </summary>
			public LogChallengeEventRequest_REPLACE_PLAYER_FILES SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_REPLACE_PLAYER_FILES Set_sourcePlayerId(string value)
			{
				request.AddString("sourcePlayerId", value);
		
				return this;
			}					


		}
	

}
