/*
 * Builds a "LogEventRequest" keyed to GET_CLAN_LIST with entryCount, offset and nameFilter fields
 * added by chained setters, and wraps the reply as a LogEventResponse. Unlike the challenge
 * variant, it has no challenge instance id.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_CLAN_LIST : GSTypedRequest<LogEventRequest_GET_CLAN_LIST, LogEventResponse>
	{
		public LogEventRequest_GET_CLAN_LIST () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_CLAN_LIST");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_CLAN_LIST Set_entryCount( long value )
		{
			// Both numeric setters take a long; for example, Set_entryCount(25).Set_offset(50)
			// adds entryCount 25 and offset 50.
			request.AddNumber("entryCount", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_CLAN_LIST Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_CLAN_LIST Set_nameFilter( string value )
		{
			// nameFilter is added as given, with no trimming or null check here.
			request.AddString("nameFilter", value);
			return this;
		}
	}
}
