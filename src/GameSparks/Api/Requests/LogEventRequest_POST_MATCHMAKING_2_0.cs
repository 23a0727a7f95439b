/*
 * Builds a LogEventRequest with eventKey POST_MATCHMAKING_2_0 and three long scores; it has no
 * challenge instance id setter. The setters chain, and BuildResponse wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_POST_MATCHMAKING_2_0 : GSTypedRequest<LogEventRequest_POST_MATCHMAKING_2_0, GameSparks.Api.Responses.LogEventResponse>
	{
		/// <summary>
		/// The request type name given to base differs from the challenge class for this event,
		/// which passes LogChallengeEventRequest.
		/// </summary>
		public LogEventRequest_POST_MATCHMAKING_2_0() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_MATCHMAKING_2_0");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_POST_MATCHMAKING_2_0 Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogEventRequest_POST_MATCHMAKING_2_0 Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		public LogEventRequest_POST_MATCHMAKING_2_0 Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
    }
}
