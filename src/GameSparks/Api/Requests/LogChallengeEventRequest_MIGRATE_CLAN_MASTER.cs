/*
 * Builds a LogChallengeEventRequest tagged MIGRATE_CLAN_MASTER. The constructor sets the request
 * type and event key. Chained setters add the challenge instance, team, target player and a
 * numeric leaveClanOnSuccess field. BuildResponse wraps the reply in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_MIGRATE_CLAN_MASTER : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_MIGRATE_CLAN_MASTER, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MIGRATE_CLAN_MASTER() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "MIGRATE_CLAN_MASTER");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MIGRATE_CLAN_MASTER SetChallengeInstanceId(string challengeInstanceId)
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
		public LogChallengeEventRequest_MIGRATE_CLAN_MASTER Set_teamID(string value)
		{
			// teamID with a capital D, as in the kick and modify classes.
			request.AddString("teamID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MIGRATE_CLAN_MASTER Set_targetPlayerID(string value)
		{
			request.AddString("targetPlayerID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MIGRATE_CLAN_MASTER Set_leaveClanOnSuccess(long value)
		{
			// leaveClanOnSuccess is taken as a long and added with AddNumber, not as a bool, so it
			// goes in as a number field. No check on its value is made here.
			request.AddNumber("leaveClanOnSuccess", value);
			return this;
		}
	}
}
