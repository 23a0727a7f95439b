/*
 * Builds a "LogEventRequest" keyed to GET_IMPORTANT_MESSAGES with entryCount, offset, type and
 * includeConsumed fields added by chained setters, and wraps the reply as a LogEventResponse. Each
 * setter writes one field to the inherited request data and returns the same instance.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_IMPORTANT_MESSAGES : GSTypedRequest<LogEventRequest_GET_IMPORTANT_MESSAGES, LogEventResponse>
	{
		public LogEventRequest_GET_IMPORTANT_MESSAGES () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_IMPORTANT_MESSAGES");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_IMPORTANT_MESSAGES Set_entryCount( long value )
		{
			// entryCount and offset are longs; for example, Set_entryCount(10).Set_offset(20) adds
			// entryCount 10 and offset 20.
			request.AddNumber("entryCount", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_IMPORTANT_MESSAGES Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_IMPORTANT_MESSAGES Set_type( string value )
		{
			request.AddString("type", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_IMPORTANT_MESSAGES Set_includeConsumed( long value )
		{
			// includeConsumed takes a long rather than a bool, so callers must pass a number.
			request.AddNumber("includeConsumed", value);
			return this;
		}
	}
}
