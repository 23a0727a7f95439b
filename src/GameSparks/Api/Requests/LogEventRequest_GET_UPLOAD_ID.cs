/*
 * Builds a "LogEventRequest" keyed to GET_UPLOAD_ID with filename and targetUserId string fields
 * set by chained setters. The reply is wrapped as a LogEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_UPLOAD_ID : GSTypedRequest<LogEventRequest_GET_UPLOAD_ID, LogEventResponse>
	{
		public LogEventRequest_GET_UPLOAD_ID () : base("LogEventRequest"){
			request.AddString("eventKey", "GET_UPLOAD_ID");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_UPLOAD_ID Set_filename( string value )
		{
			// filename is added unchanged, with no path or extension handling here.
			request.AddString("filename", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_UPLOAD_ID Set_targetUserId( string value )
		{
			// targetUserId is optional in this class, so the request can be built and used without
			// it.
			request.AddString("targetUserId", value);
			return this;
		}
	}
}
