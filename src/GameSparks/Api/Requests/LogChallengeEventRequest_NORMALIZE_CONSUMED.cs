/*
 * Builds a LogChallengeEventRequest tagged NORMALIZE_CONSUMED. Its only setter is
 * SetChallengeInstanceId, so the fields this class adds are just the event key and, if set, the
 * challenge instance. BuildResponse wraps the reply in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_NORMALIZE_CONSUMED : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_NORMALIZE_CONSUMED, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// This base name separates the request from the plain normalization request; the event key routes it.
		/// </summary>
		public LogChallengeEventRequest_NORMALIZE_CONSUMED() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "NORMALIZE_CONSUMED");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_NORMALIZE_CONSUMED SetChallengeInstanceId(string challengeInstanceId)
		{
			// Without this call, this class adds no challenge instance, because the constructor
			// sets only the event key.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
