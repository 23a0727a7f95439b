/*
 * Creates a LogChallengeEventRequest for the POST_SCORE event key, carrying a challenge instance
 * id, one numeric score and a city name string. The reply is wrapped as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_POST_SCORE : GSTypedRequest<LogChallengeEventRequest_POST_SCORE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_POST_SCORE() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "POST_SCORE");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GSData)response);
		}
		
		public LogChallengeEventRequest_POST_SCORE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Stores the score as a number under the attribute name SCORE, whereas CITY_NAME is added
		/// as a string.
		/// </summary>
		public LogChallengeEventRequest_POST_SCORE Set_SCORE( long value )
		{
			request.AddNumber("SCORE", value);
			return this;
		}
		
		public LogChallengeEventRequest_POST_SCORE Set_CITY_NAME( string value )
		{
			request.AddString("CITY_NAME", value);
			return this;
		}
    }
}
