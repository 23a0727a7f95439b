/*
 * Builds a challenge-event request whose event key is fixed to SAVE_USER_INFO and fills in player,
 * device and game-data fields through chained setters. The constructor passes the request type
 * name to the base class and stores the event key before any setter can run, so every instance
 * carries that key. Each setter writes one named attribute into the inherited request object and
 * returns the same instance, so calls can be chained in any order. The reply is turned into a
 * LogChallengeEventResponse by BuildResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_USER_INFO : GSTypedRequest<LogChallengeEventRequest_SAVE_USER_INFO, LogChallengeEventResponse>
	{
		/// <summary>
		/// Both strings decide what is sent: the base argument picks the request type and the
		/// eventKey value picks the event, so changing either one sends a different request.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_USER_INFO");
		}
		/// <summary>
		/// Casts the raw reply to GSData and wraps it, so callers get the response type named as
		/// the second generic argument of the base class.
		/// </summary>
		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		 
		/// <summary>
		/// Names the challenge instance the event belongs to; the LogEventRequest version of this
		/// request has no such setter, and that is the main difference in shape between the two.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
		/// Each Set_ method writes one value under a fixed key and returns this; the key text is
		/// what gets sent, so it must match exactly, including case.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_buddyCode( string value )
		{
			request.AddString("buddyCode", value);
			return this;
		}
		
		/// <summary>
		/// Numeric fields take long, so they go through AddNumber as 64-bit integers rather than as
		/// text.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_playerPower( long value )
		{
			request.AddNumber("playerPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_XP( long value )
		{
			request.AddNumber("XP", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_level( long value )
		{
			request.AddNumber("level", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_fame( long value )
		{
			request.AddNumber("fame", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_nationality( string value )
		{
			request.AddString("nationality", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_deviceName( string value )
		{
			request.AddString("deviceName", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_customUserName( string value )
		{
			request.AddString("customUserName", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set__a( long value )
		{
			request.AddNumber("_a", value);
			return this;
		}
		
		/// <summary>
		/// Unlike the flat string and number fields, this nests a whole GSData object under one key
		/// by calling AddObject.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_multiplayerEvents( GSData value )
		{
			request.AddObject("multiplayerEvents", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_division( long value )
		{
			request.AddNumber("division", value);
			return this;
		}
		
		/// <summary>
		/// The key is spelled manteinancePlayerId; changing the spelling here alone would send a
		/// different key.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_manteinancePlayerId( string value )
		{
			request.AddString("manteinancePlayerId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_deviceId( string value )
		{
			request.AddString("deviceId", value);
			return this;
		}
		
		/// <summary>
		/// force is sent as a string, so callers pass it in text form rather than as a flag or
		/// number.
		/// </summary>
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_force( string value )
		{
			request.AddString("force", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_compatibilityVersion( long value )
		{
			request.AddNumber("compatibilityVersion", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_gameDataUploadId( string value )
		{
			request.AddString("gameDataUploadId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_primalUniqueDeviceIdentifier( string value )
		{
			request.AddString("primalUniqueDeviceIdentifier", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_uniqueDeviceIdentifier( string value )
		{
			request.AddString("uniqueDeviceIdentifier", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_gameVersion( string value )
		{
			request.AddString("gameVersion", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_gameDataBackupUploadId( string value )
		{
			request.AddString("gameDataBackupUploadId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_USER_INFO  Set_gladiatorsName( string value )
		{
			request.AddString("gladiatorsName", value);
			return this;
		}
	}
}
