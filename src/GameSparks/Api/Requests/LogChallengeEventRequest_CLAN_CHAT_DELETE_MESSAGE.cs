/*
 * Prepares a LogChallengeEventRequest whose event key is fixed to CLAN_CHAT_DELETE_MESSAGE,
 * carrying a challenge instance id, a team id and a message id. The constructor adds the key
 * first. The three setters each add one string field and return this for chaining, and
 * BuildResponse turns the reply into a LogChallengeEventResponse.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE : GSTypedRequest<LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "CLAN_CHAT_DELETE_MESSAGE");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}

		public LogChallengeEventRequest_CLAN_CHAT_DELETE_MESSAGE Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}
	}
}
