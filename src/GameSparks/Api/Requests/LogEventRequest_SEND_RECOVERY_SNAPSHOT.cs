/*
 * Builds a plain event request keyed SEND_RECOVERY_SNAPSHOT with the same fields as the challenge
 * version except the challenge instance id. Chained setters add a target player, a string
 * game-data payload and numeric progress values, and the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SEND_RECOVERY_SNAPSHOT : GSTypedRequest<LogEventRequest_SEND_RECOVERY_SNAPSHOT, LogEventResponse>
	{
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT() : base("LogEventRequest"){
			request.AddString("eventKey", "SEND_RECOVERY_SNAPSHOT");
		}
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		 
		/// <summary>
		/// Names the player the snapshot is aimed at; like every field here, nothing checks whether
		/// it was set.
		/// </summary>
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_gameData( string value )
		{
			request.AddString("gameData", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_level( long value )
		{
			request.AddNumber("level", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_prestige( long value )
		{
			request.AddNumber("prestige", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_progress( long value )
		{
			request.AddNumber("progress", value);
			return this;
		}
		
		/// <summary>
		/// Sent as a long through AddNumber like the other numeric fields; its unit is left to the
		/// caller.
		/// </summary>
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_timestamp( long value )
		{
			request.AddNumber("timestamp", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_power( long value )
		{
			request.AddNumber("power", value);
			return this;
		}
		
		public LogEventRequest_SEND_RECOVERY_SNAPSHOT  Set_cityLevel( long value )
		{
			request.AddNumber("cityLevel", value);
			return this;
		}
	}
}
