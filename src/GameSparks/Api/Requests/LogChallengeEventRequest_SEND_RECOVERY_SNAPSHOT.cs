/*
 * Builds a challenge-event request keyed SEND_RECOVERY_SNAPSHOT that carries a target player, a
 * game-data payload and several numeric progress values. As in the other request classes, the
 * constructor fixes the request type and event key, the setters add fields and return the instance
 * for chaining, and BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT : GSTypedRequest<LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SEND_RECOVERY_SNAPSHOT");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		 
		/// <summary>
		/// Ties the snapshot to one challenge instance; the LogEventRequest version omits this
		/// field.
		/// </summary>
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		/// <summary>
		/// The whole game-data payload goes as a single string value, so any structure must already
		/// be serialised by the caller.
		/// </summary>
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_gameData( string value )
		{
			request.AddString("gameData", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_level( long value )
		{
			request.AddNumber("level", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_prestige( long value )
		{
			request.AddNumber("prestige", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_progress( long value )
		{
			request.AddNumber("progress", value);
			return this;
		}
		
		/// <summary>
		/// The timestamp is a plain long; its unit is not fixed here and is left to the caller.
		/// </summary>
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_timestamp( long value )
		{
			request.AddNumber("timestamp", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_power( long value )
		{
			request.AddNumber("power", value);
			return this;
		}
		
		public LogChallengeEventRequest_SEND_RECOVERY_SNAPSHOT  Set_cityLevel( long value )
		{
			request.AddNumber("cityLevel", value);
			return this;
		}
	}
}
