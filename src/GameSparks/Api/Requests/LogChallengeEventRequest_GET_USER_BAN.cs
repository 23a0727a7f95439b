/*
 * Builds a LogChallengeEventRequest tagged with the GET_USER_BAN event key. The constructor fixes
 * the request type and event key, and the setters add the challenge instance and target player.
 * BuildResponse then wraps the reply in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_USER_BAN : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_GET_USER_BAN, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_USER_BAN() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_USER_BAN");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_USER_BAN SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_USER_BAN Set_targetPlayerID(string value)
		{
			// The key is spelled targetPlayerID with a capital D, as in the kick and migrate
			// classes. The join-request classes send targetPlayerId, so the two are different
			// keys.
			request.AddString("targetPlayerID", value);
			return this;
		}
	}
}
