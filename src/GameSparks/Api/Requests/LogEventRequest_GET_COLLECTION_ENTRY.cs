/*
 * Builds a "LogEventRequest" keyed to GET_COLLECTION_ENTRY with collectionName and entryId strings
 * and a numeric version, each added by a chained setter. The reply is wrapped as a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_COLLECTION_ENTRY : GSTypedRequest<LogEventRequest_GET_COLLECTION_ENTRY, LogEventResponse>
	{
		public LogEventRequest_GET_COLLECTION_ENTRY () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_COLLECTION_ENTRY");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_COLLECTION_ENTRY Set_entryId( string value )
		{
			// entryId is a string while version is a long, so they go through AddString and
			// AddNumber respectively.
			request.AddString("entryId", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_COLLECTION_ENTRY Set_version( long value )
		{
			// For example, Set_version(7) adds version with the number 7.
			request.AddNumber("version", value);
			return this;
		}
	}
}
