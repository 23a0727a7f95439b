/*
 * Builds a LogEventRequest tagged JOIN_REQUEST_ACCEPTED with no challenge instance. The
 * constructor sets the request type and event key, four chained string setters add team, target
 * player, message and additional fields, and BuildResponse wraps the reply in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_JOIN_REQUEST_ACCEPTED : GameSparks.Core.GSTypedRequest<LogEventRequest_JOIN_REQUEST_ACCEPTED, LogEventResponse>
	{
		/// <summary>
		/// The constructor body runs after the base constructor, which is what sets the request
		/// type used here.
		/// </summary>
		public LogEventRequest_JOIN_REQUEST_ACCEPTED() : base("LogEventRequest"){
			request.AddString("eventKey", "JOIN_REQUEST_ACCEPTED");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_ACCEPTED Set_teamId(string value)
		{
			request.AddString("teamId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_ACCEPTED Set_targetPlayerId(string value)
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_ACCEPTED Set_messageId(string value)
		{
			request.AddString("messageId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_JOIN_REQUEST_ACCEPTED Set_additional(string value)
		{
			// additional is a free-form string that is not parsed or checked here.
			request.AddString("additional", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
