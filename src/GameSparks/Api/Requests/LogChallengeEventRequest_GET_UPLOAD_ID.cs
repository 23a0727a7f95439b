/*
 * Builds a "LogChallengeEventRequest" keyed to GET_UPLOAD_ID with string fields for the challenge
 * instance id, a filename and a targetUserId, each added by a chained setter. BuildResponse wraps
 * the reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_UPLOAD_ID : GSTypedRequest<LogChallengeEventRequest_GET_UPLOAD_ID, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_UPLOAD_ID () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_UPLOAD_ID");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_UPLOAD_ID SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_UPLOAD_ID Set_filename( string value )
		{
			// filename is added unchanged, with no path or extension handling in this class.
			request.AddString("filename", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_UPLOAD_ID Set_targetUserId( string value )
		{
			// targetUserId is a separate optional field, so the request can be built without it.
			request.AddString("targetUserId", value);
			return this;
		}
	}
}
