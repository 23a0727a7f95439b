/*
 * Creates a LogEventRequest with eventKey POST_SCORE, carrying a numeric SCORE and a CITY_NAME
 * string. The reply comes back as a LogEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_POST_SCORE : GSTypedRequest<LogEventRequest_POST_SCORE, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_POST_SCORE() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_SCORE");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The cast to GSData throws if the reply is some other GSObject type.
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_POST_SCORE Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
		
		public LogEventRequest_POST_SCORE Set_CITY_NAME( string value )
		{
			request.AddString("CITY_NAME", value);
			return this;
		}
    }
}
