/*
 * Builds a LogChallengeEventRequest tagged MODIFY_CLAN_DATA for one challenge instance. The
 * constructor sets the request type and event key. Seven setters each make a single AddString or
 * AddNumber call for one team field: name, description, banner, isOpen, minFame, language code and
 * teamID. Every setter returns the same instance, so any subset can be chained. BuildResponse
 * wraps the reply in a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_MODIFY_CLAN_DATA : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_MODIFY_CLAN_DATA, GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_MODIFY_CLAN_DATA() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "MODIFY_CLAN_DATA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA SetChallengeInstanceId(string challengeInstanceId)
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
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_teamName(string value)
		{
			request.AddString("teamName", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_teamDescription(string value)
		{
			request.AddString("teamDescription", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_banner(string value)
		{
			request.AddString("banner", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_isOpen(long value)
		{
			// isOpen is a long added with AddNumber rather than a bool. No range is enforced in
			// this class, so any long the caller gives is passed on.
			request.AddNumber("isOpen", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_minFame(long value)
		{
			// minFame is likewise a long with no bound checked here.
			request.AddNumber("minFame", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_languageCode(string value)
		{
			// languageCode is a plain string whose format is not validated here.
			request.AddString("languageCode", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_MODIFY_CLAN_DATA Set_teamID(string value)
		{
			// Although teamID is declared last, setters may be chained in any order, since each
			// one makes a single call for its own key.
			request.AddString("teamID", value);
			return this;
		}
	}
}
