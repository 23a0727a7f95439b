/*
 * Builds a challenge event request fixed to the SET_MAINTENANCE_MODE key. Chained setters add the
 * challenge instance id, a playerID string and two long values, maintenanceActivated and
 * resetForce, and the reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_MAINTENANCE_MODE : GSTypedRequest<LogChallengeEventRequest_SET_MAINTENANCE_MODE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_MAINTENANCE_MODE() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_MAINTENANCE_MODE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_MAINTENANCE_MODE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_MAINTENANCE_MODE Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
		/// <summary>
		/// maintenanceActivated and resetForce are longs sent as numbers, not bools, so the caller
		/// chooses which number to send.
		/// </summary>
		public LogChallengeEventRequest_SET_MAINTENANCE_MODE Set_maintenanceActivated( long value )
		{
			request.AddNumber("maintenanceActivated", value);
			return this;
		}
		public LogChallengeEventRequest_SET_MAINTENANCE_MODE Set_resetForce( long value )
		{
			request.AddNumber("resetForce", value);
			return this;
		}
	}
}
