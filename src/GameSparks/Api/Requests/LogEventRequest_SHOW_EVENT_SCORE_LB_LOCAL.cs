/*
 * Builds a LogEventRequest for eventKey SHOW_EVENT_SCORE_LB_LOCAL with two long scores, SCORE1 and
 * SCORE2, and a COUNTRY string. BuildResponse hands the reply back as a LogEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL : GSTypedRequest<LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL() : base("LogEventRequest"){
			request.AddString("eventKey", "SHOW_EVENT_SCORE_LB_LOCAL");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		/// <summary>
		/// Unlike the two score setters, COUNTRY goes in through AddString, so it is stored as
		/// text.
		/// </summary>
		public LogEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_COUNTRY( string value )
		{
			request.AddString("COUNTRY", value);
			return this;
		}
    }
}
