/*
 * Builds a LogChallengeEventRequest tagged LOAD_USER_INFO. The constructor sets the type and event
 * key, two setters add the challenge instance and target player, and BuildResponse wraps the reply
 * in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_LOAD_USER_INFO : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_LOAD_USER_INFO, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_LOAD_USER_INFO() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "LOAD_USER_INFO");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_LOAD_USER_INFO SetChallengeInstanceId(string challengeInstanceId)
		{
			// Like every setter here, this returns this, so it can be chained with
			// Set_playerIdTarget in either order.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_LOAD_USER_INFO Set_playerIdTarget(string value)
		{
			// Uses the key playerIdTarget, unlike the targetPlayerID and targetPlayerId keys of
			// the other classes.
			request.AddString("playerIdTarget", value);
			return this;
		}
	}
}
