/*
 * Wraps a LogChallengeEventRequest keyed POST_TO_DEATHMATCH. The setters fill in the challenge
 * instance id, SCORE1 and SCORE2 as long numbers and SETUP as text, and each returns this so they
 * can be chained in any order.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_TO_DEATHMATCH : GSTypedRequest<LogChallengeEventRequest_POST_TO_DEATHMATCH, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_POST_TO_DEATHMATCH() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_TO_DEATHMATCH");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		/// <summary>
		/// The id is passed through as given, with no check here for null or empty text.
		/// </summary>
		public LogChallengeEventRequest_POST_TO_DEATHMATCH SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_DEATHMATCH Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_DEATHMATCH Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_TO_DEATHMATCH Set_SETUP( string value )
		{
			request.AddString("SETUP", value);
			return this;
		}
    }
}
