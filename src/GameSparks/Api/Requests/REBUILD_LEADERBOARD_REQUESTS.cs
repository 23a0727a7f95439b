/*
 * Defines two requests that both carry eventKey REBUILD_LEADERBOARD and a shortCode string. One is
 * sent as a LogEventRequest and answered with a LogEventResponse; the other is sent as a
 * LogChallengeEventRequest and answered with a LogChallengeEventResponse. Both seed the same fixed
 * entries in the constructor, and their setters return this so calls can be chained before
 * sending.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_REBUILD_LEADERBOARD : GSTypedRequest<LogEventRequest_REBUILD_LEADERBOARD, LogEventResponse>
		{
			
			public LogEventRequest_REBUILD_LEADERBOARD() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REBUILD_LEADERBOARD");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			public LogEventRequest_REBUILD_LEADERBOARD Set_shortCode(string value)
			{
				request.AddString("shortCode", value);
		
				return this;
			}					


		}
	
		/// <summary>
		/// Differs from the plain event request only in its base request name, its response type
		/// and the added challengeInstanceId setter.
		/// </summary>
		public class LogChallengeEventRequest_REBUILD_LEADERBOARD : GSTypedRequest<LogChallengeEventRequest_REBUILD_LEADERBOARD, LogChallengeEventResponse>
		{
			
			public LogChallengeEventRequest_REBUILD_LEADERBOARD() : 
					base("LogChallengeEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "REBUILD_LEADERBOARD");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogChallengeEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Adds the challenge instance key, which the plain event request has no setter for.
			/// </summary>
			public LogChallengeEventRequest_REBUILD_LEADERBOARD SetChallengeInstanceId(string challengeInstanceId)
			{
				request.AddString("challengeInstanceId", challengeInstanceId);
	
				return this;
			}
			
			public LogChallengeEventRequest_REBUILD_LEADERBOARD Set_shortCode(string value)
			{
				request.AddString("shortCode", value);
		
				return this;
			}					


		}
	

}
