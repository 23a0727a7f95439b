/*
 * Builds typed client requests for named log events in pairs. One class of each pair sends a plain
 * log event, and its twin sends the same event against a challenge instance. Each class derives
 * from GSTypedRequest, which takes the class itself and its response type as type arguments.
 * Setters write attributes into the inherited request object and return the same instance, so
 * calls can be chained. The BuildResponse override wraps the raw GSObject that comes back in a
 * LogEventResponse or a LogChallengeEventResponse. The classes share no state with each other.
 */
using System.Runtime.CompilerServices;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Carries a "key" string and a numeric "state" for SET_PUSH_MESSAGE_FLAG. For example, new
	/// LogEventRequest_SET_PUSH_MESSAGE_FLAG().Set_key(k).Set_state(1) leaves key=k and state=1 in
	/// the request.
	/// </summary>
	public class LogEventRequest_SET_PUSH_MESSAGE_FLAG : GameSparks.Core.GSTypedRequest<LogEventRequest_SET_PUSH_MESSAGE_FLAG,GameSparks.Api.Responses.LogEventResponse>
	{
		/// <summary>
		/// Casts the reply to GSData and wraps it in a LogEventResponse. The same pattern repeats
		/// in every class here, differing only in which response type is built. NoInlining affects
		/// only how the JIT compiles the method, not what it returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_PUSH_MESSAGE_FLAG Set_key( string value )
		{
			// The attribute name is a literal string, so renaming this method does not change what
			// is sent; only the literal does.
			request.AddString("key", value);
			// Returning the same instance means every chained call adds to the one request object
			// held by this instance.
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_PUSH_MESSAGE_FLAG Set_state( long value )
		{
			// state goes through AddNumber from a long, so the caller passes a whole number; no
			// range is checked here.
			request.AddNumber("state", value);
			// Set_key and Set_state write different attribute names, so chaining them in either
			// order leaves the same two values present.
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of the class above, with the same key and state attributes plus
	/// challengeInstanceId. Its reply is wrapped as a LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_SET_PUSH_MESSAGE_FLAG : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SET_PUSH_MESSAGE_FLAG,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			// Built like the plain variant, but the wrapper matches this class's second base type
			// argument, LogChallengeEventResponse.
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_PUSH_MESSAGE_FLAG SetChallengeInstanceId(string challengeInstanceId)
		{
			// Ties the logged event to one challenge instance; no check is made here on the id.
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_PUSH_MESSAGE_FLAG Set_key( string value )
		{
			request.AddString("key", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_PUSH_MESSAGE_FLAG Set_state( long value )
		{
			request.AddNumber("state", value);
			return this;
		}

	}

	/// <summary>
	/// Collects SET_QUARANTINE attributes: three strings (targetPlayerId, reason, comments) and two
	/// numbers (quarantine, deleteDocument). For example,
	/// Set_targetPlayerId(p).Set_quarantine(1).Set_deleteDocument(0).Set_reason(r) writes four
	/// attributes, and comments is not written because its setter was never called.
	/// </summary>
	public class LogEventRequest_SET_QUARANTINE : GameSparks.Core.GSTypedRequest<LogEventRequest_SET_QUARANTINE,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_QUARANTINE Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_QUARANTINE Set_quarantine( long value )
		{
			// quarantine and deleteDocument both go through AddNumber, so they are sent as
			// numbers, while the other three go through AddString.
			request.AddNumber("quarantine", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_QUARANTINE Set_deleteDocument( long value )
		{
			request.AddNumber("deleteDocument", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_QUARANTINE Set_reason( string value )
		{
			// reason and comments are free strings; nothing here limits their length or requires
			// either one to be set.
			request.AddString("reason", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_QUARANTINE Set_comments( string value )
		{
			request.AddString("comments", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of SET_QUARANTINE. Its five setters write the same attribute names, and
	/// SetChallengeInstanceId adds challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_SET_QUARANTINE : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SET_QUARANTINE,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE Set_quarantine( long value )
		{
			request.AddNumber("quarantine", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE Set_deleteDocument( long value )
		{
			request.AddNumber("deleteDocument", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE Set_reason( string value )
		{
			request.AddString("reason", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_QUARANTINE Set_comments( string value )
		{
			request.AddString("comments", value);
			return this;
		}

	}

	/// <summary>
	/// Collects ban attributes: targetPlayerID, banned, minutes, banReasonKey and banTypeKey. For
	/// example, Set_targetPlayerID(p).Set_banned(1).Set_minutes(60) stores banned=1 and minutes=60
	/// as numbers and p as a string.
	/// </summary>
	public class LogEventRequest_SET_USER_BAN : GameSparks.Core.GSTypedRequest<LogEventRequest_SET_USER_BAN,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_USER_BAN Set_targetPlayerID( string value )
		{
			// The key here is spelled "targetPlayerID", while the quarantine, shield and
			// push-message classes use "targetPlayerId". These are distinct attribute names, so
			// changing either literal changes which attribute is sent.
			request.AddString("targetPlayerID", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_USER_BAN Set_banned( long value )
		{
			request.AddNumber("banned", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_USER_BAN Set_minutes( long value )
		{
			// minutes is a long, and nothing here rejects zero or negative values.
			request.AddNumber("minutes", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_USER_BAN Set_banReasonKey( string value )
		{
			// banReasonKey and banTypeKey are strings, sent through AddString like the player id.
			request.AddString("banReasonKey", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SET_USER_BAN Set_banTypeKey( string value )
		{
			request.AddString("banTypeKey", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of SET_USER_BAN, with the same five attributes (including the
	/// "targetPlayerID" spelling) plus challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_SET_USER_BAN : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SET_USER_BAN,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN Set_targetPlayerID( string value )
		{
			request.AddString("targetPlayerID", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN Set_banned( long value )
		{
			request.AddNumber("banned", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN Set_minutes( long value )
		{
			request.AddNumber("minutes", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN Set_banReasonKey( string value )
		{
			request.AddString("banReasonKey", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SET_USER_BAN Set_banTypeKey( string value )
		{
			request.AddString("banTypeKey", value);
			return this;
		}

	}

	/// <summary>
	/// Sends two numeric scores, SCORE1 and SCORE2. The upper-case literals are sent exactly as
	/// written.
	/// </summary>
	public class LogEventRequest_SHOW_EVENT_FAME_LB : GameSparks.Core.GSTypedRequest<LogEventRequest_SHOW_EVENT_FAME_LB,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SHOW_EVENT_FAME_LB Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SHOW_EVENT_FAME_LB Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of SHOW_EVENT_FAME_LB, adding challengeInstanceId to the same two scores.
	/// </summary>
	public class LogChallengeEventRequest_SHOW_EVENT_FAME_LB : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SHOW_EVENT_FAME_LB,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_FAME_LB SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_FAME_LB Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_FAME_LB Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}

	/// <summary>
	/// Has the same two setters, writing SCORE1 and SCORE2, as the fame class. The two classes
	/// differ only in their type.
	/// </summary>
	public class LogEventRequest_SHOW_EVENT_SCORE_LB : GameSparks.Core.GSTypedRequest<LogEventRequest_SHOW_EVENT_SCORE_LB,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SHOW_EVENT_SCORE_LB Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SHOW_EVENT_SCORE_LB Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of SHOW_EVENT_SCORE_LB, adding challengeInstanceId to the same two scores.
	/// </summary>
	public class LogChallengeEventRequest_SHOW_EVENT_SCORE_LB : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SHOW_EVENT_SCORE_LB,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB Set_SCORE1( long value )
		{
			request.AddNumber("SCORE1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SHOW_EVENT_SCORE_LB Set_SCORE2( long value )
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

	}

	/// <summary>
	/// Has no setters, so it adds no attributes of its own; it only supplies LogEventResponse as
	/// the response type through BuildResponse.
	/// </summary>
	public class LogEventRequest_STOP_SEASON_CALENDAR : GameSparks.Core.GSTypedRequest<LogEventRequest_STOP_SEASON_CALENDAR,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

	}

	/// <summary>
	/// Challenge twin whose only writable attribute is challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_STOP_SEASON_CALENDAR : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_STOP_SEASON_CALENDAR,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_STOP_SEASON_CALENDAR SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
	}

	public class LogEventRequest_SUBTRACT_SHIELD : GameSparks.Core.GSTypedRequest<LogEventRequest_SUBTRACT_SHIELD,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SUBTRACT_SHIELD Set_hours( string value )
		{
			// hours is written with AddString rather than AddNumber, so a caller with a count
			// formats it as text, as in Set_hours("12"). The string is neither parsed nor
			// validated here.
			request.AddString("hours", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_SUBTRACT_SHIELD Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of SUBTRACT_SHIELD; hours is a string here as well.
	/// </summary>
	public class LogChallengeEventRequest_SUBTRACT_SHIELD : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_SUBTRACT_SHIELD,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SUBTRACT_SHIELD SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SUBTRACT_SHIELD Set_hours( string value )
		{
			request.AddString("hours", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_SUBTRACT_SHIELD Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

	}

	/// <summary>
	/// Carries two string targets and two numeric amounts. For example,
	/// Set_targetId(a).Set_amount1(5).Set_amount2(10) writes targetId=a, amount1=5 and amount2=10,
	/// and targetId2 is not written.
	/// </summary>
	public class LogEventRequest_TEST_EVENT : GameSparks.Core.GSTypedRequest<LogEventRequest_TEST_EVENT,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_EVENT Set_targetId( string value )
		{
			request.AddString("targetId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_EVENT Set_targetId2( string value )
		{
			request.AddString("targetId2", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_EVENT Set_amount1( long value )
		{
			request.AddNumber("amount1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_EVENT Set_amount2( long value )
		{
			request.AddNumber("amount2", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of TEST_EVENT, with the same four attributes plus challengeInstanceId.
	/// </summary>
	public class LogChallengeEventRequest_TEST_EVENT : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_TEST_EVENT,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_EVENT SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_EVENT Set_targetId( string value )
		{
			request.AddString("targetId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_EVENT Set_targetId2( string value )
		{
			request.AddString("targetId2", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_EVENT Set_amount1( long value )
		{
			request.AddNumber("amount1", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_EVENT Set_amount2( long value )
		{
			request.AddNumber("amount2", value);
			return this;
		}

	}

	/// <summary>
	/// Sends a target player id and a message text, both as strings; neither is checked here for
	/// length or emptiness.
	/// </summary>
	public class LogEventRequest_TEST_PUSH_MESSAGE : GameSparks.Core.GSTypedRequest<LogEventRequest_TEST_PUSH_MESSAGE,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_PUSH_MESSAGE Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_TEST_PUSH_MESSAGE Set_messageText( string value )
		{
			request.AddString("messageText", value);
			return this;
		}

	}

	/// <summary>
	/// Challenge twin of TEST_PUSH_MESSAGE, adding challengeInstanceId to the same two strings.
	/// </summary>
	public class LogChallengeEventRequest_TEST_PUSH_MESSAGE : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_TEST_PUSH_MESSAGE,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_PUSH_MESSAGE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId); 
			return this;
		}
	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_PUSH_MESSAGE Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_TEST_PUSH_MESSAGE Set_messageText( string value )
		{
			request.AddString("messageText", value);
			return this;
		}

	}

	/// <summary>
	/// The only plain-event class here without a LogChallengeEventRequest counterpart. It writes a
	/// single string attribute.
	/// </summary>
	public class LogEventRequest_UNLOCK_USER : GameSparks.Core.GSTypedRequest<LogEventRequest_UNLOCK_USER,GameSparks.Api.Responses.LogEventResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData) response);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LogEventRequest_UNLOCK_USER Set_playerIdUnlock( string value )
		{
			request.AddString("playerIdUnlock", value);
			// The value is taken as a string and written under the playerIdUnlock name; no check
			// is made on it here.
			return this;
		}

	}


}
