/*
 * Builds a LogEventRequest tagged KICK_FROM_CLAN with two chained string setters, targetPlayerID
 * and teamID, and no challenge instance. BuildResponse wraps the reply in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_KICK_FROM_CLAN : GameSparks.Core.GSTypedRequest<LogEventRequest_KICK_FROM_CLAN, LogEventResponse>
	{
		public LogEventRequest_KICK_FROM_CLAN() : base("LogEventRequest"){
			request.AddString("eventKey", "KICK_FROM_CLAN");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_KICK_FROM_CLAN Set_targetPlayerID(string value)
		{
			request.AddString("targetPlayerID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_KICK_FROM_CLAN Set_teamID(string value)
		{
			// teamID with a capital D, the same key as in the challenge class for this event.
			request.AddString("teamID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
