/*
 * Builds typed requests for named custom server events. Each class stores a fixed event key in the
 * inherited request data when it is constructed. Its chainable setters then add further named
 * fields. Each LogEventRequest class replies with LogEventResponse. Its LogChallengeEventRequest
 * twin uses the same key and setters, adds a challenge instance id, and replies with
 * LogChallengeEventResponse. Every class follows the same pattern: construct it, call setters in
 * any order, then send it through the GSTypedRequest base, whose protected BuildResponse override
 * turns the raw reply into the typed response.
 */
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// The first type argument is the class itself and the second is the response type, so every
	/// class below repeats its own name here and in its setter return types.
	/// </summary>
	public class LogEventRequest_GET_LAST_SEEN : GSTypedRequest<LogEventRequest_GET_LAST_SEEN, LogEventResponse> {
		public LogEventRequest_GET_LAST_SEEN() : 
				base("LogEventRequest") {
			// The event key is written in the constructor, before any setter can run, so every
			// instance carries it. Changing this string changes which server event is triggered.
			request.AddString("eventKey", "GET_LAST_SEEN");
		}
		
		/// <summary>
		/// Wraps the raw reply for callers of this request. The `as` cast yields null whenever the
		/// object is not a GSData, and that null is what the response constructor then receives.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Adds the player id under the key "playerID" and returns this same instance, so calls
		/// chain. A field whose setter is never called is not added to the request at all.
		/// </summary>
		public LogEventRequest_GET_LAST_SEEN Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge counterpart of the class above. It is built on "LogChallengeEventRequest" instead
	/// of "LogEventRequest", and its reply is wrapped as LogChallengeEventResponse.
	/// </summary>
	public class LogChallengeEventRequest_GET_LAST_SEEN : GSTypedRequest<LogChallengeEventRequest_GET_LAST_SEEN, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_LAST_SEEN() : 
				base("LogChallengeEventRequest") {
			// Uses the same event key as the non-challenge class, so both forms name one server
			// event and differ only in the base request type.
			request.AddString("eventKey", "GET_LAST_SEEN");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Adds the challenge instance id as a string field. It is the only setter the challenge
		/// classes have that their LogEventRequest twins lack.
		/// </summary>
		public LogChallengeEventRequest_GET_LAST_SEEN SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Same field and key as the non-challenge setter. Values are passed through unchanged,
		/// with no check for null or empty strings.
		/// </summary>
		public LogChallengeEventRequest_GET_LAST_SEEN Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_MAINTENANCE_MODE. Its only optional field is a target player id.
	/// </summary>
	public class LogEventRequest_GET_MAINTENANCE_MODE : GSTypedRequest<LogEventRequest_GET_MAINTENANCE_MODE, LogEventResponse> {
		public LogEventRequest_GET_MAINTENANCE_MODE() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_MAINTENANCE_MODE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Spelled "targetPlayerID" with a capital ID here and in its challenge twin. Other classes
		/// in this file use "targetPlayerId", and each string is sent exactly as written.
		/// </summary>
		public LogEventRequest_GET_MAINTENANCE_MODE Set_targetPlayerID( string value )
		{
			request.AddString("targetPlayerID", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_MAINTENANCE_MODE. It has the same target player field plus the
	/// challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GET_MAINTENANCE_MODE : GSTypedRequest<LogChallengeEventRequest_GET_MAINTENANCE_MODE, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_MAINTENANCE_MODE() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_MAINTENANCE_MODE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_MAINTENANCE_MODE SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Uses the same capitalised key as the LogEventRequest version, so both forms send an
		/// identical field name.
		/// </summary>
		public LogChallengeEventRequest_GET_MAINTENANCE_MODE Set_targetPlayerID( string value )
		{
			request.AddString("targetPlayerID", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_MY_COLLECTION_ENTRY, naming the collection through a single string field.
	/// </summary>
	public class LogEventRequest_GET_MY_COLLECTION_ENTRY : GSTypedRequest<LogEventRequest_GET_MY_COLLECTION_ENTRY, LogEventResponse> {
		public LogEventRequest_GET_MY_COLLECTION_ENTRY() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_MY_COLLECTION_ENTRY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The collection name is passed as a plain string under "collectionName"; this key is
		/// shared with the GET_SP_AND_SEASON_EVENTS classes.
		/// </summary>
		public LogEventRequest_GET_MY_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_MY_COLLECTION_ENTRY, with the same collection name setter.
	/// </summary>
	public class LogChallengeEventRequest_GET_MY_COLLECTION_ENTRY : GSTypedRequest<LogChallengeEventRequest_GET_MY_COLLECTION_ENTRY, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_MY_COLLECTION_ENTRY() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_MY_COLLECTION_ENTRY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_MY_COLLECTION_ENTRY SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_GET_MY_COLLECTION_ENTRY Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_MY_ORB_DONATIONS. It can carry two independent string fields, and either, both or
	/// neither may be set.
	/// </summary>
	public class LogEventRequest_GET_MY_ORB_DONATIONS : GSTypedRequest<LogEventRequest_GET_MY_ORB_DONATIONS, LogEventResponse> {
		public LogEventRequest_GET_MY_ORB_DONATIONS() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_MY_ORB_DONATIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Adds the team id under "teamId". It is independent of the target player setter that
		/// follows.
		/// </summary>
		public LogEventRequest_GET_MY_ORB_DONATIONS Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
		/// <summary>
		/// Adds "targetPlayerId". Setter order does not matter, because each call only adds its own
		/// named field.
		/// </summary>
		public LogEventRequest_GET_MY_ORB_DONATIONS Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_MY_ORB_DONATIONS. It offers the same two setters plus the challenge
	/// instance id, so up to four fields, including the event key, can be sent.
	/// </summary>
	public class LogChallengeEventRequest_GET_MY_ORB_DONATIONS : GSTypedRequest<LogChallengeEventRequest_GET_MY_ORB_DONATIONS, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_MY_ORB_DONATIONS() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_MY_ORB_DONATIONS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_MY_ORB_DONATIONS SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_GET_MY_ORB_DONATIONS Set_teamId( string value )
		{
			request.AddString("teamId", value);
			return this;
		}
		public LogChallengeEventRequest_GET_MY_ORB_DONATIONS Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_MY_TEAM. Its one optional field is numeric rather than a string.
	/// </summary>
	public class LogEventRequest_GET_MY_TEAM : GSTypedRequest<LogEventRequest_GET_MY_TEAM, LogEventResponse> {
		public LogEventRequest_GET_MY_TEAM() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_MY_TEAM");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Stored with AddNumber from a long, so the value goes out as a number and not as text.
		/// </summary>
		public LogEventRequest_GET_MY_TEAM Set_lastEventSeen( long value )
		{
			request.AddNumber("lastEventSeen", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_MY_TEAM, with the same numeric lastEventSeen field.
	/// </summary>
	public class LogChallengeEventRequest_GET_MY_TEAM : GSTypedRequest<LogChallengeEventRequest_GET_MY_TEAM, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_MY_TEAM() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_MY_TEAM");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_MY_TEAM SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Same numeric field as the LogEventRequest version. It takes a long, so callers holding
		/// an int widen it implicitly.
		/// </summary>
		public LogChallengeEventRequest_GET_MY_TEAM Set_lastEventSeen( long value )
		{
			request.AddNumber("lastEventSeen", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_COUNTRY with no fields beyond the event key, so constructing it is all the setup
	/// it needs.
	/// </summary>
	public class LogEventRequest_GET_COUNTRY : GSTypedRequest<LogEventRequest_GET_COUNTRY, LogEventResponse> {
		public LogEventRequest_GET_COUNTRY() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_COUNTRY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_COUNTRY. Its only setter is the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GET_COUNTRY : GSTypedRequest<LogChallengeEventRequest_GET_COUNTRY, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_COUNTRY() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_COUNTRY");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_COUNTRY SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_PLAYERS_FILES_ID, with an optional target player id under the lower-case-d key.
	/// </summary>
	public class LogEventRequest_GET_PLAYERS_FILES_ID : GSTypedRequest<LogEventRequest_GET_PLAYERS_FILES_ID, LogEventResponse> {
		public LogEventRequest_GET_PLAYERS_FILES_ID() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_PLAYERS_FILES_ID");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_GET_PLAYERS_FILES_ID Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	public class LogChallengeEventRequest_GET_PLAYERS_FILES_ID : GSTypedRequest<LogChallengeEventRequest_GET_PLAYERS_FILES_ID, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_PLAYERS_FILES_ID() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_PLAYERS_FILES_ID");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_PLAYERS_FILES_ID SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_GET_PLAYERS_FILES_ID Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_PUSH_MESSAGE_FLAG, with a single string field under the key "key".
	/// </summary>
	public class LogEventRequest_GET_PUSH_MESSAGE_FLAG : GSTypedRequest<LogEventRequest_GET_PUSH_MESSAGE_FLAG, LogEventResponse> {
		public LogEventRequest_GET_PUSH_MESSAGE_FLAG() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_PUSH_MESSAGE_FLAG");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// The field name is literally "key". It sits beside the fixed "eventKey" field and does
		/// not replace it.
		/// </summary>
		public LogEventRequest_GET_PUSH_MESSAGE_FLAG Set_key( string value )
		{
			request.AddString("key", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	public class LogChallengeEventRequest_GET_PUSH_MESSAGE_FLAG : GSTypedRequest<LogChallengeEventRequest_GET_PUSH_MESSAGE_FLAG, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_PUSH_MESSAGE_FLAG() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_PUSH_MESSAGE_FLAG");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_PUSH_MESSAGE_FLAG SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_GET_PUSH_MESSAGE_FLAG Set_key( string value )
		{
			request.AddString("key", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_SERVER_TIME and takes no parameters beyond the event key.
	/// </summary>
	public class LogEventRequest_GET_SERVER_TIME : GSTypedRequest<LogEventRequest_GET_SERVER_TIME, LogEventResponse> {
		public LogEventRequest_GET_SERVER_TIME() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_SERVER_TIME");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_SERVER_TIME. Its only setter is the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GET_SERVER_TIME : GSTypedRequest<LogChallengeEventRequest_GET_SERVER_TIME, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_SERVER_TIME() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_SERVER_TIME");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_SERVER_TIME SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_SHARD_LEADERBOARD with no extra fields.
	/// </summary>
	public class LogEventRequest_GET_SHARD_LEADERBOARD : GSTypedRequest<LogEventRequest_GET_SHARD_LEADERBOARD, LogEventResponse> {
		public LogEventRequest_GET_SHARD_LEADERBOARD() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_SHARD_LEADERBOARD");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_SHARD_LEADERBOARD. Its only setter is the challenge instance id.
	/// </summary>
	public class LogChallengeEventRequest_GET_SHARD_LEADERBOARD : GSTypedRequest<LogChallengeEventRequest_GET_SHARD_LEADERBOARD, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_SHARD_LEADERBOARD() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_SHARD_LEADERBOARD");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_SHARD_LEADERBOARD SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_SP_AND_SEASON_EVENTS. It is the only event here that takes a structured object as
	/// well as a string.
	/// </summary>
	public class LogEventRequest_GET_SP_AND_SEASON_EVENTS : GSTypedRequest<LogEventRequest_GET_SP_AND_SEASON_EVENTS, LogEventResponse> {
		public LogEventRequest_GET_SP_AND_SEASON_EVENTS() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_SP_AND_SEASON_EVENTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Added with AddObject, so the whole GSData value is nested under "arrayOfExceptions"
		/// instead of being turned into a string or number.
		/// </summary>
		public LogEventRequest_GET_SP_AND_SEASON_EVENTS Set_arrayOfExceptions( GSData value )
		{
			request.AddObject("arrayOfExceptions", value);
			return this;
		}
		public LogEventRequest_GET_SP_AND_SEASON_EVENTS Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_SP_AND_SEASON_EVENTS, with the same object and collection name
	/// setters.
	/// </summary>
	public class LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS : GSTypedRequest<LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_SP_AND_SEASON_EVENTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Nests the caller's GSData under "arrayOfExceptions", exactly as the LogEventRequest
		/// version does.
		/// </summary>
		public LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS Set_arrayOfExceptions( GSData value )
		{
			request.AddObject("arrayOfExceptions", value);
			return this;
		}
		public LogChallengeEventRequest_GET_SP_AND_SEASON_EVENTS Set_collectionName( string value )
		{
			request.AddString("collectionName", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_SNAPSHOTS_FOR_PLAYER. Beside the target player it takes two numeric fields,
	/// entryCount and offset, each sent as a number.
	/// </summary>
	public class LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER : GSTypedRequest<LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER, LogEventResponse> {
		public LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_SNAPSHOTS_FOR_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		public LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		/// <summary>
		/// Added with AddNumber from a long. There is no range check, so zero or negative values
		/// are sent as given.
		/// </summary>
		public LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_entryCount( long value )
		{
			request.AddNumber("entryCount", value);
			return this;
		}
		/// <summary>
		/// Also sent as a number without any check. For example, Set_entryCount(20).Set_offset(40)
		/// chains on one instance and adds both fields to it.
		/// </summary>
		public LogEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Challenge form of GET_SNAPSHOTS_FOR_PLAYER, with the same three setters plus the challenge
	/// instance id.
	/// </summary>
	public class LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER : GSTypedRequest<LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER, LogChallengeEventResponse> {
		public LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER() : 
				base("LogChallengeEventRequest") {
			request.AddString("eventKey", "GET_SNAPSHOTS_FOR_PLAYER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogChallengeEventResponse(response as GSData);
		}
		
		public LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId",challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_targetPlayerId( string value )
		{
			request.AddString("targetPlayerId", value);
			return this;
		}
		public LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_entryCount( long value )
		{
			request.AddNumber("entryCount", value);
			return this;
		}
		public LogChallengeEventRequest_GET_SNAPSHOTS_FOR_PLAYER Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		}
}

namespace GameSparks.Api.Requests
{
	/// <summary>
	/// Sends GET_UPLOADED_FILE. Unlike the events above, this class has no LogChallengeEventRequest
	/// form in this file.
	/// </summary>
	public class LogEventRequest_GET_UPLOADED_FILE : GSTypedRequest<LogEventRequest_GET_UPLOADED_FILE, LogEventResponse> {
		public LogEventRequest_GET_UPLOADED_FILE() : 
				base("LogEventRequest") {
			request.AddString("eventKey", "GET_UPLOADED_FILE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LogEventResponse(response as GSData);
		}
		
		/// <summary>
		/// Adds the upload id as a string under "uploadId" and returns this instance for chaining.
		/// </summary>
		public LogEventRequest_GET_UPLOADED_FILE Set_uploadId( string value )
		{
			request.AddString("uploadId", value);
			return this;
		}
		}
}
