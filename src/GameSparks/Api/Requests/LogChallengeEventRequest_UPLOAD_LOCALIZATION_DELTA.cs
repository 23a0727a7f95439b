/*
 * Builds a "LogChallengeEventRequest" for the UPLOAD_LOCALIZATION_DELTA event. The constructor
 * fixes the event key, SetChallengeInstanceId and Set_base64 each add one string and return the
 * instance, and the reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UPLOAD_LOCALIZATION_DELTA : GSTypedRequest<LogChallengeEventRequest_UPLOAD_LOCALIZATION_DELTA, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UPLOAD_LOCALIZATION_DELTA() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "UPLOAD_LOCALIZATION_DELTA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UPLOAD_LOCALIZATION_DELTA SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UPLOAD_LOCALIZATION_DELTA Set_base64(string value)
		{
			// The payload goes out as a string under "base64"; no encoding is done here, and the
			// string is stored as given.
			request.AddString("base64", value);
			return this;
		}

	}
}
