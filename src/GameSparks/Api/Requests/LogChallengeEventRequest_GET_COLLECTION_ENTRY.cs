/*
 * Builds a "LogChallengeEventRequest" keyed to GET_COLLECTION_ENTRY that names a collection, an
 * entry id and a numeric version, besides the challenge instance id. The constructor fixes the
 * event key, the setters add fields in whatever order they are called, and BuildResponse wraps the
 * reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_COLLECTION_ENTRY : GSTypedRequest<LogChallengeEventRequest_GET_COLLECTION_ENTRY, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_COLLECTION_ENTRY () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_COLLECTION_ENTRY");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION_ENTRY SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION_ENTRY Set_entryId( string value )
		{
			// entryId goes in as a string while version goes in as a long, so the two setters use
			// different request-data calls.
			request.AddString("entryId", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION_ENTRY Set_version( long value )
		{
			// version uses AddNumber; for example, Set_version(3) adds the field version with the
			// value 3.
			request.AddNumber("version", value);
			return this;
		}
	}
}
