/*
 * Builds a "LogEventRequest" keyed to GET_COLLECTION with a collectionName field set through a
 * chained setter, and wraps the reply as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_COLLECTION : GSTypedRequest<LogEventRequest_GET_COLLECTION, LogEventResponse>
	{
		public LogEventRequest_GET_COLLECTION () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_COLLECTION");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The as cast passes null to the response constructor when the reply is not a GSData.
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_COLLECTION Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
	}
}
