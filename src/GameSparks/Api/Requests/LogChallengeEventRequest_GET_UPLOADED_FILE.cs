namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	/// <summary>
	/// Challenge-scoped variant of the uploaded-file request. It carries a challenge instance id
	/// plus the upload id, and its reply is typed as a challenge event response rather than a plain
	/// event response.
	/// </summary>
	public class LogChallengeEventRequest_GET_UPLOADED_FILE : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_GET_UPLOADED_FILE, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key is the only thing in this class that tells it apart from the
		/// other typed requests, so it must stay unique among them.
		/// </summary>
		public LogChallengeEventRequest_GET_UPLOADED_FILE() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "GET_UPLOADED_FILE");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_UPLOADED_FILE SetChallengeInstanceId(string challengeInstanceId)
		{
			// The key "challengeInstanceId" is a literal field name in the payload, so renaming it
			// changes what the backend receives.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// A direct cast, so a reply object that is not a GSData throws InvalidCastException
			// here instead of yielding null.
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_UPLOADED_FILE Set_uploadId(string value)
		{
			// Returns this, so the setters can be chained in any order before sending.
			request.AddString("uploadId", value);
			return this;
		}
	}
}
