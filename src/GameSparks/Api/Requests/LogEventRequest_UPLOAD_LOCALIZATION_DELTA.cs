/*
 * Builds a "LogEventRequest" with event key UPLOAD_LOCALIZATION_DELTA whose single attribute,
 * base64, is set through a chaining setter; the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UPLOAD_LOCALIZATION_DELTA : GSTypedRequest<LogEventRequest_UPLOAD_LOCALIZATION_DELTA, LogEventResponse>{

		public LogEventRequest_UPLOAD_LOCALIZATION_DELTA() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "UPLOAD_LOCALIZATION_DELTA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UPLOAD_LOCALIZATION_DELTA Set_base64(string value)
		{
			// The string is stored as given under "base64"; no encoding or validation happens
			// here.
			request.AddString("base64", value);
			return this;
		}

	}
}
