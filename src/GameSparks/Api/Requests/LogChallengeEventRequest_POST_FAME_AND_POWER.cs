/*
 * Builds a typed LogChallengeEventRequest whose eventKey is fixed to POST_FAME_AND_POWER. Callers
 * chain the setters to add a challenge instance id, two whole-number scores and a country string
 * into the inherited request data. The base class then turns the raw reply into a
 * LogChallengeEventResponse through BuildResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_FAME_AND_POWER : GSTypedRequest<LogChallengeEventRequest_POST_FAME_AND_POWER, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_POST_FAME_AND_POWER() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_FAME_AND_POWER");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The cast throws InvalidCastException if the reply object is not a GSData.
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_POST_FAME_AND_POWER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_POST_FAME_AND_POWER Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_FAME_AND_POWER Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_FAME_AND_POWER Set_COUNTRY( string value )
		{
			request.AddString("COUNTRY", value);
			return this;
		}
    }
}
