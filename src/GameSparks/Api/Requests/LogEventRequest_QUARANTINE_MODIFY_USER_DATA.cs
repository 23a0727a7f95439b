/*
 * Wraps a LogEventRequest keyed QUARANTINE_MODIFY_USER_DATA. The setters add a targetPlayerId
 * string and gems and fame as long numbers, each writing one attribute and returning the instance
 * for chaining.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_QUARANTINE_MODIFY_USER_DATA : GSTypedRequest<LogEventRequest_QUARANTINE_MODIFY_USER_DATA, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_QUARANTINE_MODIFY_USER_DATA() : base("LogEventRequest"){
			request.AddString("eventKey", "QUARANTINE_MODIFY_USER_DATA");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_QUARANTINE_MODIFY_USER_DATA Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		/// <summary>
		/// gems is sent as a number through AddNumber; a value such as -50 is passed unchanged,
		/// since nothing here limits the range.
		/// </summary>
		public LogEventRequest_QUARANTINE_MODIFY_USER_DATA Set_gems( long value )
		{
			request.AddNumber("gems", value);
			return this;
		}
		
		public LogEventRequest_QUARANTINE_MODIFY_USER_DATA Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
    }
}
