/*
 * Builds a "LogChallengeEventRequest" keyed to GET_FORCE_UPDATE, with the challenge instance id as
 * its only optional field and a LogChallengeEventResponse built from the reply.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_FORCE_UPDATE : GSTypedRequest<LogChallengeEventRequest_GET_FORCE_UPDATE, LogChallengeEventResponse>
	{
		/// <summary>
		/// The base constructor receives the request type name, while the event key is a separate
		/// field in the request data.
		/// </summary>
		public LogChallengeEventRequest_GET_FORCE_UPDATE () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_FORCE_UPDATE");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_FORCE_UPDATE SetChallengeInstanceId( string challengeInstanceId )
		{
			// The id is added as given; nothing here checks it for null or empty.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}
