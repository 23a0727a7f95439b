/*
 * Builds a LogEventRequest tagged MODIFY_CLAN_DATA with no challenge instance. The setters add
 * team name, description, banner, isOpen, minFame, language code and teamID; each makes one
 * AddString or AddNumber call and returns the same instance. BuildResponse wraps the reply in a
 * LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_MODIFY_CLAN_DATA : GameSparks.Core.GSTypedRequest<LogEventRequest_MODIFY_CLAN_DATA, LogEventResponse>
	{
		public LogEventRequest_MODIFY_CLAN_DATA() : base("LogEventRequest"){
			request.AddString("eventKey", "MODIFY_CLAN_DATA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_teamName(string value)
		{
			request.AddString("teamName", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_teamDescription(string value)
		{
			request.AddString("teamDescription", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_banner(string value)
		{
			request.AddString("banner", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_isOpen(long value)
		{
			// isOpen is a long added with AddNumber, not a bool. No range is enforced here.
			request.AddNumber("isOpen", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_minFame(long value)
		{
			// minFame is also a long with no bound checked in this class.
			request.AddNumber("minFame", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_languageCode(string value)
		{
			// languageCode is passed as a string with no format check.
			request.AddString("languageCode", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_MODIFY_CLAN_DATA Set_teamID(string value)
		{
			// teamID with a capital D, the same key as in the kick and migrate classes.
			request.AddString("teamID", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
