/*
 * Assembles a challenge-bound event request. The base is given the request type
 * LogChallengeEventRequest, and the constructor fixes the event key to BROADCAST_MESSAGE. The
 * setters add the challenge instance id plus messageText, delaySeconds and customPlayerQuery. Each
 * setter writes one field and returns this, so calls chain in any order.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Platforms;
using GameSparks.Core;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_BROADCAST_MESSAGE : GSTypedRequest<LogChallengeEventRequest_BROADCAST_MESSAGE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_BROADCAST_MESSAGE() : base("LogChallengeEventRequest")
		{
			// The key is added in the constructor, so it is present even when no setter is ever
			// called.
			request.AddString("eventKey", "BROADCAST_MESSAGE");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		public LogChallengeEventRequest_BROADCAST_MESSAGE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_BROADCAST_MESSAGE Set_messageText( string value )
		{
			request.AddString("messageText", value);
			return this;
		}

		public LogChallengeEventRequest_BROADCAST_MESSAGE Set_delaySeconds( long value )
		{
			request.AddNumber("delaySeconds", value);
			return this;
		}

		public LogChallengeEventRequest_BROADCAST_MESSAGE Set_customPlayerQuery( string value )
		{
			request.AddString("customPlayerQuery", value);
			return this;
		}
	}
}
