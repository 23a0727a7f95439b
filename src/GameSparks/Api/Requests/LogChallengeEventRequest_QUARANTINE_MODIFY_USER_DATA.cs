/*
 * Wraps a LogChallengeEventRequest keyed QUARANTINE_MODIFY_USER_DATA. Callers set a target player
 * id string, gems and fame as long numbers, and the challenge instance id. Each setter writes one
 * attribute into the inherited request and returns the instance.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA : GSTypedRequest<LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "QUARANTINE_MODIFY_USER_DATA");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The target id is stored as a separate attribute from challengeInstanceId.
		/// </summary>
		public LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		/// <summary>
		/// gems and fame take long values and are added with AddNumber, so they are sent as numbers
		/// rather than text.
		/// </summary>
		public LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA Set_gems( long value )
		{
			request.AddNumber("gems", value);
			return this;
		}
		
		public LogChallengeEventRequest_QUARANTINE_MODIFY_USER_DATA Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
    }
}
