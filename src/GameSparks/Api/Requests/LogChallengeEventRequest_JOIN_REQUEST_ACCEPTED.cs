/*
 * Builds a LogChallengeEventRequest tagged JOIN_REQUEST_ACCEPTED for one challenge instance. The
 * constructor sets the request type and event key. Four string setters add the team, target
 * player, message and additional fields, and each returns the same instance so calls can be
 * chained before the request is sent. BuildResponse wraps the reply in a
 * LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED() : 
				base("LogChallengeEventRequest")
		{
			// The event key is added in the constructor, so every instance carries it even if no
			// setter is ever called.
			request.AddString("eventKey", "JOIN_REQUEST_ACCEPTED");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED SetChallengeInstanceId(string challengeInstanceId)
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
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED Set_teamId(string value)
		{
			request.AddString("teamId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED Set_targetPlayerId(string value)
		{
			// Lower-case d in targetPlayerId; the kick, ban and migrate classes send
			// targetPlayerID, a different key.
			request.AddString("targetPlayerId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED Set_messageId(string value)
		{
			request.AddString("messageId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_JOIN_REQUEST_ACCEPTED Set_additional(string value)
		{
			request.AddString("additional", value);
			return this;
		}
	}
}
