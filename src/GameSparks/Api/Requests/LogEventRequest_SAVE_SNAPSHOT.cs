/*
 * Builds a log-event request whose eventKey is fixed to SAVE_SNAPSHOT, with optional fields filled
 * in by chained setters. The constructor seeds the payload. Each setter adds one named entry to
 * the inherited request object and returns this. BuildResponse turns the server reply into a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests{

		using GameSparks.Api.Requests;
		using GameSparks.Api.Responses;
		using GameSparks.Core;
		
		public class LogEventRequest_SAVE_SNAPSHOT : GSTypedRequest<LogEventRequest_SAVE_SNAPSHOT, LogEventResponse>
		{
			
			/// <summary>
			/// Adds a number 0, two empty GSData objects and the eventKey before any setter runs,
			/// so a request sent with no setters still carries these four entries.
			/// </summary>
			public LogEventRequest_SAVE_SNAPSHOT() : 
					base("LogEventRequest")
			{
				request.AddNumber("notEmptyNumber", 0);	
				request.AddObject("notEmptyObject", new GSData());	
		        		request.AddObject("data", new GSData());	
				request.AddString("eventKey", "SAVE_SNAPSHOT");
			}
			
			protected override GSTypedResponse BuildResponse(GSObject response)
			{
				return new LogEventResponse((GSData)response);
			}
		
			/// <summary>
			/// Only gameData is a string; every other setter in this class writes a long under its
			/// own key.
			/// </summary>
			public LogEventRequest_SAVE_SNAPSHOT Set_gameData(string value)
			{
				request.AddString("gameData", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_level(long value)
			{
				request.AddNumber("level", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_fame(long value)
			{
				request.AddNumber("fame", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_prestige(long value)
			{
				request.AddNumber("prestige", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_power(long value)
			{
				request.AddNumber("power", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_progress(long value)
			{
				request.AddNumber("progress", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_fileSize(long value)
			{
				request.AddNumber("fileSize", value);
		
				return this;
			}					
			public LogEventRequest_SAVE_SNAPSHOT Set_cityLevel(long value)
			{
				request.AddNumber("cityLevel", value);
		
				return this;
			}					


		}
	

}
