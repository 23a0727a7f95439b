/*
 * Prepares a LogChallengeEventRequest keyed PROCESS_QUARANTINE that carries three text attributes,
 * shortCode, shortCode2 and shortCode3, alongside the challenge instance id. All four values are
 * added as strings, and the setters return this for chaining.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_PROCESS_QUARANTINE : GSTypedRequest<LogChallengeEventRequest_PROCESS_QUARANTINE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_PROCESS_QUARANTINE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "PROCESS_QUARANTINE");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Converts the raw GSObject reply by casting it to GSData, which throws if the object
			// is of another type, and then wraps it in a LogChallengeEventResponse.
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_PROCESS_QUARANTINE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_PROCESS_QUARANTINE Set_shortCode( string value )
		{
			request.AddString("shortCode", value);
			return this;
		}
		
		public LogChallengeEventRequest_PROCESS_QUARANTINE Set_shortCode2( string value )
		{
			request.AddString("shortCode2", value);
			return this;
		}
		
		public LogChallengeEventRequest_PROCESS_QUARANTINE Set_shortCode3( string value )
		{
			request.AddString("shortCode3", value);
			return this;
		}
    }
}
