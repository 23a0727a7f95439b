/*
 * Wraps a LogEventRequest keyed POST_TO_DEATHMATCH. Its setters add SCORE1 and SCORE2 as long
 * numbers and SETUP as text to the inherited request data, and each returns this for chaining.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_POST_TO_DEATHMATCH : GSTypedRequest<LogEventRequest_POST_TO_DEATHMATCH, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_POST_TO_DEATHMATCH() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_TO_DEATHMATCH");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_POST_TO_DEATHMATCH Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogEventRequest_POST_TO_DEATHMATCH Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		/// <summary>
		/// The value is passed to AddString unchanged; this class does no checking of its content
		/// or length.
		/// </summary>
		public LogEventRequest_POST_TO_DEATHMATCH Set_SETUP( string value )
		{
			request.AddString("SETUP", value);
			return this;
		}
    }
}
