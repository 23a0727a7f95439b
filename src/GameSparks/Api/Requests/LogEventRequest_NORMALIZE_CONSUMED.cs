namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	/// <summary>
	/// Has no setters, so the request carries no fields added by this class and is identified only
	/// by its base name.
	/// </summary>
	public class LogEventRequest_NORMALIZE_CONSUMED : GameSparks.Core.GSTypedRequest<LogEventRequest_NORMALIZE_CONSUMED, LogEventResponse>
	{
		/// <summary>
		/// With no fields to add, this constructor string is the whole distinguishing content of
		/// the request.
		/// </summary>
		public LogEventRequest_NORMALIZE_CONSUMED() : base("LogEventRequest_NORMALIZE_CONSUMED"){}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// A reply that is not a GSData throws on this cast.
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
