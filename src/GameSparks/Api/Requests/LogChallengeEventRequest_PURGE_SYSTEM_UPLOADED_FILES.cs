/*
 * Creates a LogChallengeEventRequest with eventKey PURGE_SYSTEM_UPLOADED_FILES; besides the
 * challenge instance id, its only payload is a playerID string.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_PURGE_SYSTEM_UPLOADED_FILES : GSTypedRequest<LogChallengeEventRequest_PURGE_SYSTEM_UPLOADED_FILES, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PURGE_SYSTEM_UPLOADED_FILES() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "PURGE_SYSTEM_UPLOADED_FILES");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PURGE_SYSTEM_UPLOADED_FILES SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The value goes in under the attribute name playerID with exactly that casing; any other
		/// spelling would send a different attribute.
		/// </summary>
		public LogChallengeEventRequest_PURGE_SYSTEM_UPLOADED_FILES Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
    }
}
