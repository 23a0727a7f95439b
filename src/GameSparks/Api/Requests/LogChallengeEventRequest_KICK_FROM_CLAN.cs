/*
 * Builds a LogChallengeEventRequest tagged KICK_FROM_CLAN. The constructor sets the request type
 * and event key, and SetChallengeInstanceId plus two string setters add the challenge, target
 * player and team. BuildResponse wraps the reply in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_KICK_FROM_CLAN : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_KICK_FROM_CLAN, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_KICK_FROM_CLAN() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "KICK_FROM_CLAN");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_KICK_FROM_CLAN SetChallengeInstanceId(string challengeInstanceId)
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
		public LogChallengeEventRequest_KICK_FROM_CLAN Set_targetPlayerID(string value)
		{
			// Same targetPlayerID spelling as the ban and migrate requests.
			request.AddString("targetPlayerID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_KICK_FROM_CLAN Set_teamID(string value)
		{
			// The team key is teamID here, matching the migrate and modify classes. The
			// join-request classes send teamId, which is a different string.
			request.AddString("teamID", value);
			return this;
		}
	}
}
