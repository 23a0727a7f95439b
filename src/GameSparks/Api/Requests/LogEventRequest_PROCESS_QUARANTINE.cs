/*
 * Prepares a LogEventRequest keyed PROCESS_QUARANTINE that carries three string attributes,
 * shortCode, shortCode2 and shortCode3, each added by its own chaining setter.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_PROCESS_QUARANTINE : GSTypedRequest<LogEventRequest_PROCESS_QUARANTINE, GameSparks.Api.Responses.LogEventResponse>
	{
		/// <summary>
		/// The eventKey is added in the body, after base has received the LogEventRequest type
		/// name.
		/// </summary>
		public LogEventRequest_PROCESS_QUARANTINE() : base("LogEventRequest"){
			request.AddString("eventKey", "PROCESS_QUARANTINE");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Each of the three setters writes its own attribute name, so setting shortCode does not
		/// fill shortCode2 or shortCode3.
		/// </summary>
		public LogEventRequest_PROCESS_QUARANTINE Set_shortCode( string value )
		{
			request.AddString("shortCode", value);
			return this;
		}
		
		public LogEventRequest_PROCESS_QUARANTINE Set_shortCode2( string value )
		{
			request.AddString("shortCode2", value);
			return this;
		}
		
		public LogEventRequest_PROCESS_QUARANTINE Set_shortCode3( string value )
		{
			request.AddString("shortCode3", value);
			return this;
		}
    }
}
