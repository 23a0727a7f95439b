/*
 * Builds a LogChallengeEventRequest with the fixed eventKey DEBUG_SET_FAME_AND_POWER, two long
 * attributes (playerPower and fame) and the challenge instance id. Each setter adds one entry to
 * the inherited request and returns this, so calls chain. BuildResponse wraps the reply in a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER : GSTypedRequest<LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER,LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER() : base() {
			requestType = "LogChallengeEventRequest";
			request.AddString("eventKey", "DEBUG_SET_FAME_AND_POWER");
		}

		public LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		/// <summary>
		/// The two numeric setters are independent, and either can be left unset, which leaves its
		/// key out of the request.
		/// </summary>
		public LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER Set_playerPower( long value )
		{
			request.AddNumber("playerPower", value);
			return this;
		}

		public LogChallengeEventRequest_DEBUG_SET_FAME_AND_POWER Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}

		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}
	}
}
