/*
 * Builds a LogChallengeEventRequest tagged JOIN_REQUEST_REJECTED for a given challenge instance.
 * Callers create it, then chain SetChallengeInstanceId and the team, target player, message and
 * additional setters. Each setter writes one string field into the inherited request and returns
 * the same instance. The base class then calls BuildResponse to wrap the reply in a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_JOIN_REQUEST_REJECTED : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_JOIN_REQUEST_REJECTED, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		/// <summary>
		/// The event key separates the rejection request from the acceptance request,
		/// which otherwise has identical fields.
		/// </summary>
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "JOIN_REQUEST_REJECTED");
		}

		/// <summary>
		/// challengeInstanceId is what ties this event to one challenge; the LogEventRequest class
		/// for the same event key has no such setter.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED Set_teamId(string value)
		{
			request.AddString("teamId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED Set_targetPlayerId(string value)
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED Set_messageId(string value)
		{
			request.AddString("messageId", value);
			return this;
		}

		/// <summary>
		/// The additional field is a free string. Nothing in this class parses or checks what goes
		/// into it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_REJECTED Set_additional(string value)
		{
			request.AddString("additional", value);
			return this;
		}
	}
}
