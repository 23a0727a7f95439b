namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	/// <summary>
	/// Has no setters, so the request carries no fields added by this class beyond its event key.
	/// </summary>
	public class LogEventRequest_NORMALIZE_CONSUMED : GameSparks.Core.GSTypedRequest<LogEventRequest_NORMALIZE_CONSUMED, LogEventResponse>
	{
		/// <summary>
		/// With no fields to add, the event key set here is the whole distinguishing content of
		/// the request.
		/// </summary>
		public LogEventRequest_NORMALIZE_CONSUMED() : base("LogEventRequest"){
			request.AddString("eventKey", "NORMALIZE_CONSUMED");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// A reply that is not a GSData throws on this cast.
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
