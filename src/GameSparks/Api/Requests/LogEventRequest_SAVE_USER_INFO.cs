/*
 * Builds a plain event request keyed SAVE_USER_INFO with the same player, device and game-data
 * fields as the challenge version, but no challenge instance id. The constructor sets the request
 * type and event key first, the chained setters each add one attribute to the inherited request
 * object, and BuildResponse wraps the reply as a LogEventResponse. The field keys match the
 * challenge version one for one, so renaming a key in one class without the other makes the two
 * send different data.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_USER_INFO : GSTypedRequest<LogEventRequest_SAVE_USER_INFO, LogEventResponse>
	{
		/// <summary>
		/// Uses the LogEventRequest type instead of the challenge type; the eventKey value is the
		/// same as in the challenge version.
		/// </summary>
		public LogEventRequest_SAVE_USER_INFO() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_USER_INFO");
		}
		/// <summary>
		/// Casts the raw reply to GSData and wraps it as a LogEventResponse to match the second
		/// generic argument.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		 
		/// <summary>
		/// Returns this after writing the key, so setters can be chained before the request is
		/// sent.
		/// </summary>
		public LogEventRequest_SAVE_USER_INFO  Set_buddyCode( string value )
		{
			request.AddString("buddyCode", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_playerPower( long value )
		{
			request.AddNumber("playerPower", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_XP( long value )
		{
			request.AddNumber("XP", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_level( long value )
		{
			request.AddNumber("level", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_nationality( string value )
		{
			request.AddString("nationality", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_deviceName( string value )
		{
			request.AddString("deviceName", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_customUserName( string value )
		{
			request.AddString("customUserName", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set__a( long value )
		{
			request.AddNumber("_a", value);
			return this;
		}
		
		/// <summary>
		/// Nests a GSData object through AddObject, where the other fields are flat strings or
		/// numbers.
		/// </summary>
		public LogEventRequest_SAVE_USER_INFO  Set_multiplayerEvents( GSData value )
		{
			request.AddObject("multiplayerEvents", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_division( long value )
		{
			request.AddNumber("division", value);
			return this;
		}
		
		/// <summary>
		/// Keep the key as spelled, manteinancePlayerId; it must match the challenge version and
		/// whatever reads it.
		/// </summary>
		public LogEventRequest_SAVE_USER_INFO  Set_manteinancePlayerId( string value )
		{
			request.AddString("manteinancePlayerId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_deviceId( string value )
		{
			request.AddString("deviceId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_force( string value )
		{
			request.AddString("force", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_compatibilityVersion( long value )
		{
			request.AddNumber("compatibilityVersion", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_gameDataUploadId( string value )
		{
			request.AddString("gameDataUploadId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_primalUniqueDeviceIdentifier( string value )
		{
			request.AddString("primalUniqueDeviceIdentifier", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_uniqueDeviceIdentifier( string value )
		{
			request.AddString("uniqueDeviceIdentifier", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_gameVersion( string value )
		{
			request.AddString("gameVersion", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_gameDataBackupUploadId( string value )
		{
			request.AddString("gameDataBackupUploadId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_USER_INFO  Set_gladiatorsName( string value )
		{
			request.AddString("gladiatorsName", value);
			return this;
		}
	}
}
