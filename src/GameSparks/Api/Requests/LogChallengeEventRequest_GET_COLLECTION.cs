/*
 * Builds a "LogChallengeEventRequest" keyed to GET_COLLECTION that carries a challenge instance id
 * and a collection name. Each is set through a chained setter that writes one field into the
 * inherited request data.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_COLLECTION : GSTypedRequest<LogChallengeEventRequest_GET_COLLECTION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_COLLECTION () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_COLLECTION");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The reply is wrapped in a LogChallengeEventResponse, and a reply that is not a
			// GSData reaches its constructor as null.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_COLLECTION Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
	}
}
