/*
 * Builds a LogEventRequest tagged MIGRATE_CLAN_MASTER with no challenge instance. Chained setters
 * add teamID, targetPlayerID and a numeric leaveClanOnSuccess, and BuildResponse wraps the reply
 * in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_MIGRATE_CLAN_MASTER : GameSparks.Core.GSTypedRequest<LogEventRequest_MIGRATE_CLAN_MASTER, LogEventResponse>
	{
		public LogEventRequest_MIGRATE_CLAN_MASTER() : base("LogEventRequest"){
			request.AddString("eventKey", "MIGRATE_CLAN_MASTER");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MIGRATE_CLAN_MASTER Set_teamID(string value)
		{
			request.AddString("teamID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MIGRATE_CLAN_MASTER Set_targetPlayerID(string value)
		{
			request.AddString("targetPlayerID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MIGRATE_CLAN_MASTER Set_leaveClanOnSuccess(long value)
		{
			// leaveClanOnSuccess goes in through AddNumber from a long, not as a bool. Its value
			// is not checked in this class.
			request.AddNumber("leaveClanOnSuccess", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
