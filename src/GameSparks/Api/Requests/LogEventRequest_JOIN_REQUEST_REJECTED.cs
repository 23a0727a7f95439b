/*
 * Builds a LogEventRequest tagged JOIN_REQUEST_REJECTED with no challenge instance. The
 * constructor sets the type and event key, the string setters add fields and return the same
 * instance for chaining, and BuildResponse wraps the reply in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	/// <summary>
	/// Rejects a clan join request. Its fields and keys mirror the acceptance request exactly, and
	/// only the event key differs.
	/// </summary>
	public class LogEventRequest_JOIN_REQUEST_REJECTED : GameSparks.Core.GSTypedRequest<LogEventRequest_JOIN_REQUEST_REJECTED, LogEventResponse>
	{
		/// <summary>
		/// Every other field key matches the acceptance class, so if this key were
		/// JOIN_REQUEST_ACCEPTED the two requests would be identical.
		/// </summary>
		public LogEventRequest_JOIN_REQUEST_REJECTED() : base("LogEventRequest"){
			request.AddString("eventKey", "JOIN_REQUEST_REJECTED");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_REJECTED Set_teamId(string value)
		{
			request.AddString("teamId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_REJECTED Set_targetPlayerId(string value)
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_REJECTED Set_messageId(string value)
		{
			request.AddString("messageId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_REJECTED Set_additional(string value)
		{
			request.AddString("additional", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// The acceptance class uses the same LogEventResponse type, so callers cannot tell the
			// two apart by response type.
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
