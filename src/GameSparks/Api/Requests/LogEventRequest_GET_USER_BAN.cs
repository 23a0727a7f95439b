/*
 * Builds a LogEventRequest tagged GET_USER_BAN with one string setter for targetPlayerID. Unlike
 * the challenge class for this key, it has no challenge instance.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_GET_USER_BAN : GameSparks.Core.GSTypedRequest<LogEventRequest_GET_USER_BAN, LogEventResponse>
	{
		public LogEventRequest_GET_USER_BAN() : base("LogEventRequest"){
			request.AddString("eventKey", "GET_USER_BAN");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_GET_USER_BAN Set_targetPlayerID(string value)
		{
			request.AddString("targetPlayerID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Returns a LogEventResponse rather than the LogChallengeEventResponse used by the
			// challenge classes.
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
