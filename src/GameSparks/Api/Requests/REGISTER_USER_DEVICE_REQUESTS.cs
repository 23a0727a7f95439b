/*
 * Builds REGISTER_USER_DEVICE event requests in two forms, a plain log event and a challenge log
 * event, each taking a deviceId string through a chained setter. The constructors write a number
 * 0, two empty GSData objects and the eventKey into the inherited request, and setters add further
 * keys. BuildResponse casts the raw reply to GSData and wraps it in the matching response type.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_REGISTER_USER_DEVICE : GSTypedRequest<LogEventRequest_REGISTER_USER_DEVICE, LogEventResponse>
		{
			
			public LogEventRequest_REGISTER_USER_DEVICE() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REGISTER_USER_DEVICE");
			}
			
			/// <summary>
			/// The response type built here has to match the class's second generic argument,
			/// LogEventResponse.
			/// </summary>
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			public LogEventRequest_REGISTER_USER_DEVICE Set_deviceId(string value)
			{
				request.AddString("deviceId", value);
		
				return this;
			}					


		}
	
		public class LogChallengeEventRequest_REGISTER_USER_DEVICE : GSTypedRequest<LogChallengeEventRequest_REGISTER_USER_DEVICE, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_REGISTER_USER_DEVICE() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REGISTER_USER_DEVICE");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Returns this, so it can be chained with Set_deviceId in either order.
			/// </summary>
			public LogChallengeEventRequest_REGISTER_USER_DEVICE SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_REGISTER_USER_DEVICE Set_deviceId(string value)
			{
				request.AddString("deviceId", value);
		
				return this;
			}					


		}
	

}
