/*
 * Creates a LogEventRequest with eventKey PURGE_SYSTEM_UPLOADED_FILES whose one settable attribute
 * is a playerID string. The reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES : GSTypedRequest<LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES, GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES() : base("LogEventRequest"){
			request.AddString("eventKey", "PURGE_SYSTEM_UPLOADED_FILES");
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GSData)response);
		}
		
		/// <summary>
		/// Adds the id as text with no check here for null or empty values, and returns the same
		/// instance for chaining.
		/// </summary>
		public LogEventRequest_PURGE_SYSTEM_UPLOADED_FILES Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
    }
}
