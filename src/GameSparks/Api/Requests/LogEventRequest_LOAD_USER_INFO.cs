/*
 * Builds a LogEventRequest tagged LOAD_USER_INFO with a single setter for playerIdTarget.
 * BuildResponse wraps the reply in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_LOAD_USER_INFO : GameSparks.Core.GSTypedRequest<LogEventRequest_LOAD_USER_INFO, LogEventResponse>
	{
		/// <summary>
		/// Written on one line, this constructor still does the same two steps as the others: it
		/// sets the request type and adds the event key.
		/// </summary>
		public LogEventRequest_LOAD_USER_INFO() : base("LogEventRequest"){ request.AddString("eventKey", "LOAD_USER_INFO"); }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_LOAD_USER_INFO Set_playerIdTarget(string value)
		{
			request.AddString("playerIdTarget", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
