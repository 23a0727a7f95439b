/*
 * Prepares a LogChallengeEventRequest tagged with the POST_MATCHMAKING_2_0 event key. Each setter
 * writes one named attribute into the shared request data and returns the same instance, so calls
 * can be chained.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_MATCHMAKING_2_0 : GSTypedRequest<LogChallengeEventRequest_POST_MATCHMAKING_2_0, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// The base constructor runs before this body and receives the request type name, so the
		/// eventKey is added afterward.
		/// </summary>
		public LogChallengeEventRequest_POST_MATCHMAKING_2_0() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_MATCHMAKING_2_0");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_POST_MATCHMAKING_2_0 SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_POST_MATCHMAKING_2_0 Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_MATCHMAKING_2_0 Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		/// <summary>
		/// All three scores are added as long values through AddNumber.
		/// </summary>
		public LogChallengeEventRequest_POST_MATCHMAKING_2_0 Set_SCORE3( long value )
		{
			request.AddNumber("SCORE3", value);
			return this;
		}
    }
}
