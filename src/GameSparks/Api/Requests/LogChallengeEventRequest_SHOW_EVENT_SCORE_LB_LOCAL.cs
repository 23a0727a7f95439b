/*
 * Builds a LogChallengeEventRequest for the SHOW_EVENT_SCORE_LB_LOCAL event key, with the same
 * attributes as the POST_FAME_AND_POWER challenge request: challenge instance id, SCORE1, SCORE2
 * and COUNTRY. BuildResponse returns the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL : GSTypedRequest<LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// The base constructor runs first, so the eventKey is the first attribute this class adds,
		/// before any setter can be called.
		/// </summary>
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SHOW_EVENT_SCORE_LB_LOCAL");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		/// <summary>
		/// COUNTRY is added as a string, unlike the two scores.
		/// </summary>
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB_LOCAL Set_COUNTRY( string value )
		{
			request.AddString("COUNTRY", value);
			return this;
		}
    }
}
