/*
 * Typed request builders and response readers for a few fixed leaderboards, with each request and
 * response pair bound to one board by its short code. A request's constructor puts the board short
 * code into its underlying request object. Fluent setters then add further keys and return the
 * same instance, so calls can be chained. When a reply is handled, the overridden BuildResponse
 * wraps the raw GSObject in the matching typed response class. That class exposes the data, first
 * and last lists as enumerables whose items are wrapped in a board-specific entry type.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.RT;

namespace GameSparks.Api.Responses{
	/// <summary>
	/// Page response for the DEATHMATCH board; it keeps everything from LeaderboardDataResponse and
	/// adds views whose items are typed as DEATHMATCH entries instead of the generic ones.
	/// </summary>
	public class LeaderboardDataResponse_DEATHMATCH : LeaderboardDataResponse
	{
		/// <summary>
		/// Hands the raw data straight to the base class, which holds it in the response field that
		/// every property below reads from.
		/// </summary>
		public LeaderboardDataResponse_DEATHMATCH (GSData data) : base(data)
		{
		}
		
		/// <summary>
		/// Each get builds a fresh enumerable over the list stored under the data key, so results
		/// are not cached between reads; the lambda turns each raw GSData item into a typed entry.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> Data_DEATHMATCH{
			get{
				// The key passed to GetObjectList chooses which list is read; changing it to first
				// or last would give the same result as the sibling properties.
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("data"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
		
		/// <summary>
		/// Same shape as Data_DEATHMATCH but reads the list stored under the first key of the
		/// response.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> First_DEATHMATCH{
			get{
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("first"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
		
		/// <summary>
		/// Same shape as Data_DEATHMATCH but reads the list stored under the last key of the
		/// response.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> Last_DEATHMATCH{
			get{
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("last"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
	}
	
	/// <summary>
	/// Around-me counterpart of the page response above; it reads the same three keys from its own
	/// base response and wraps items the same way.
	/// </summary>
	public class AroundMeLeaderboardResponse_DEATHMATCH : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_DEATHMATCH (GSData data) : base(data)
		{
		}
		
		/// <summary>
		/// A new enumerable is created on every read, so code that reads this property repeatedly
		/// works on a new wrapper each time.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> Data_DEATHMATCH{
			get{
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("data"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> First_DEATHMATCH{
			get{
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("first"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_DEATHMATCH> Last_DEATHMATCH{
			get{
				return new GSEnumerable<_LeaderboardEntry_DEATHMATCH>(response.GetObjectList("last"), (data) => { 
					return new _LeaderboardEntry_DEATHMATCH(data); 
				});
			}
		}
	}
}

namespace GameSparks.Api.Requests{


	/// <summary>
	/// Page request bound to the DEATHMATCH board; the second type argument is the response type
	/// that BuildResponse must produce for this request.
	/// </summary>
	public class LeaderboardDataRequest_DEATHMATCH : GSTypedRequest<LeaderboardDataRequest_DEATHMATCH, LeaderboardDataResponse_DEATHMATCH>
	{
		/// <summary>
		/// The string passed to the base is the request type name the server dispatches on, and all
		/// three boards send the same one; the board is chosen by its short code, so changing
		/// this string changes which server operation runs.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH() : base("LeaderboardDataRequest"){
			// The short code is set once in the constructor, so every instance targets this board
			// without any setter being called.
			request.AddString("leaderboardShortCode", "DEATHMATCH");
		}
		/// <summary>
		/// Called with the raw reply; returning the typed subclass is what lets callers read the
		/// Data_DEATHMATCH, First_DEATHMATCH and Last_DEATHMATCH views.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_DEATHMATCH(response);
		}
		
		/// <summary>
		/// Each setter writes one key into the request and returns this, so a chain such as new
		/// LeaderboardDataRequest_DEATHMATCH().SetEntryCount(10).SetOffset(20) leaves the request
		/// holding leaderboardShortCode DEATHMATCH, entryCount 10 and offset 20.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetChallengeInstanceId(string challengeInstanceId){
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// The count is sent as a long through AddNumber; no range check is done here, so zero or
		/// negative values reach the request unchanged.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetEntryCount(long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		/// <summary>
		/// The list is passed to AddStringList as given; this class does not validate or
		/// de-duplicate it.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetFriendIds(List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		/// <summary>
		/// This value and SetIncludeLast are written as plain numbers; the response reads the first
		/// and last lists under separate keys.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetIncludeFirst(long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_DEATHMATCH SetIncludeLast(long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		/// <summary>
		/// Only the page requests carry an offset; the around-me requests in this file have no
		/// offset setter.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetOffset(long offset){
			request.AddNumber("offset", offset);
			return this;
		}
		
		/// <summary>
		/// Written as a boolean under the social key, next to the friend and team list keys set by
		/// the neighbouring setters.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetSocial(bool social){
			request.AddBoolean("social", social);
			return this;
		}
		
		/// <summary>
		/// Team ids and team types are written under separate keys, so setting one leaves the other
		/// untouched.
		/// </summary>
		public LeaderboardDataRequest_DEATHMATCH SetTeamIds(List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_DEATHMATCH SetTeamTypes(List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
		
		
	}

	/// <summary>
	/// Around-me request for the DEATHMATCH board; unlike the page request it has no offset or
	/// challenge instance setter.
	/// </summary>
	public class AroundMeLeaderboardRequest_DEATHMATCH : GSTypedRequest<AroundMeLeaderboardRequest_DEATHMATCH, AroundMeLeaderboardResponse_DEATHMATCH>
	{
		/// <summary>
		/// Shares the around-me request type name with the other boards; the short code selects the
		/// board and the suffix selects which typed response class is built.
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH() : base("AroundMeLeaderboardRequest"){
			// The same short code as the page request, so both request kinds read from one board.
			request.AddString("leaderboardShortCode", "DEATHMATCH");
		}
		/// <summary>
		/// Builds the around-me typed response, whose Data, First and Last views read the same
		/// three keys as the page response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_DEATHMATCH(response);
		}
		
		/// <summary>
		/// Fluent like the page request's setters: it writes the key and returns this for chaining.
		/// </summary>
		public AroundMeLeaderboardRequest_DEATHMATCH SetEntryCount(long entryCount){
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetFriendIds(List<string> friendIds){
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetIncludeFirst(long includeFirst){
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetIncludeLast(long includeLast){
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetSocial(bool social){
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetTeamIds(List<string> teamIds){
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_DEATHMATCH SetTeamTypes(List<string> teamTypes){
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
		
		
		
	}
}
namespace GameSparks.Api.Responses {
	/// <summary>
	/// Entry type for the two-score board, built on the generic leaderboard entry so that its
	/// inherited members stay available next to the two scores below.
	/// </summary>
	public class _LeaderboardEntry_QuarantineRanking : LeaderboardDataResponse._LeaderboardData {
		public _LeaderboardEntry_QuarantineRanking(GSData data) : base(data) {
		}
		/// <summary>
		/// Returns a nullable long read under SCORE1, so callers must handle the case with no value
		/// before using the score as a number.
		/// </summary>
		public long? SCORE1 {
			get {
				return response.GetNumber("SCORE1");
			}
		}
		/// <summary>
		/// Read the same way as SCORE1, but under the SCORE2 key.
		/// </summary>
		public long? SCORE2 {
			get {
				return response.GetNumber("SCORE2");
			}
		}
	}
	/// <summary>
	/// Page response for the two-score board, following the same pattern as the DEATHMATCH one but
	/// producing entries that expose SCORE1 and SCORE2.
	/// </summary>
	public class LeaderboardDataResponse_QuarantineRanking : LeaderboardDataResponse {
		public LeaderboardDataResponse_QuarantineRanking(GSData data) : base(data) {
		}
		/// <summary>
		/// Each item of the data list is wrapped in _LeaderboardEntry_QuarantineRanking, which is
		/// how callers reach the two score fields.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> Data_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("data"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> First_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("first"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> Last_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("last"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
	}
	/// <summary>
	/// Around-me response for the two-score board; it reads the data, first and last keys just like
	/// the page response.
	/// </summary>
	public class AroundMeLeaderboardResponse_QuarantineRanking : AroundMeLeaderboardResponse {
		public AroundMeLeaderboardResponse_QuarantineRanking(GSData data) : base(data) {
		}
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> Data_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("data"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> First_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("first"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_QuarantineRanking> Last_QuarantineRanking {
			get {
				return new GSEnumerable<_LeaderboardEntry_QuarantineRanking>(response.GetObjectList("last"), (data) => {
					return new _LeaderboardEntry_QuarantineRanking(data);
				});
			}
		}
	}
}
namespace GameSparks.Api.Requests {
	/// <summary>
	/// Request for a page of the two-score board; same parameters and type name as the other page
	/// requests, differing in the board short code and the response it builds.
	/// </summary>
	public class LeaderboardDataRequest_QuarantineRanking : GSTypedRequest<LeaderboardDataRequest_QuarantineRanking, LeaderboardDataResponse_QuarantineRanking> {
		/// <summary>
		/// Passes the shared page request type name to the base; the board is fixed by the short
		/// code added on the next line.
		/// </summary>
		public LeaderboardDataRequest_QuarantineRanking() : base("LeaderboardDataRequest") {
			// This short code has to match the server-side board name exactly, or the request
			// reads a different board or none.
			request.AddString("leaderboardShortCode", "QuarantineRanking");
		}
		/// <summary>
		/// Ties the reply to the two-score response class, so entries come back typed with SCORE1
		/// and SCORE2.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LeaderboardDataResponse_QuarantineRanking(response);
		}
		public LeaderboardDataRequest_QuarantineRanking SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetEntryCount(long entryCount) {
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetFriendIds(List<string> friendIds) {
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetIncludeFirst(long includeFirst) {
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetIncludeLast(long includeLast) {
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetOffset(long offset) {
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetSocial(bool social) {
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetTeamIds(List<string> teamIds) {
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_QuarantineRanking SetTeamTypes(List<string> teamTypes) {
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	/// <summary>
	/// Around-me request for the two-score board, with the same reduced setter set as the
	/// DEATHMATCH around-me request.
	/// </summary>
	public class AroundMeLeaderboardRequest_QuarantineRanking : GSTypedRequest<AroundMeLeaderboardRequest_QuarantineRanking, AroundMeLeaderboardResponse_QuarantineRanking> {
		public AroundMeLeaderboardRequest_QuarantineRanking() : base("AroundMeLeaderboardRequest") {
			request.AddString("leaderboardShortCode", "QuarantineRanking");
		}
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new AroundMeLeaderboardResponse_QuarantineRanking(response);
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetEntryCount(long entryCount) {
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetFriendIds(List<string> friendIds) {
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetIncludeFirst(long includeFirst) {
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetIncludeLast(long includeLast) {
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetSocial(bool social) {
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetTeamIds(List<string> teamIds) {
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public AroundMeLeaderboardRequest_QuarantineRanking SetTeamTypes(List<string> teamTypes) {
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}

namespace GameSparks.Api.Requests {
	/// <summary>
	/// Page request for the GENERAL_RANKING_LB board, with the same setters and key names as the
	/// other page requests.
	/// </summary>
	public class LeaderboardDataRequest_GENERAL_RANKING_LB : GSTypedRequest<LeaderboardDataRequest_GENERAL_RANKING_LB, LeaderboardDataResponse_GENERAL_RANKING_LB> {
		public LeaderboardDataRequest_GENERAL_RANKING_LB() : base("LeaderboardDataRequest") {
			// Only this short code and the response type set this class apart from the other page
			// requests.
			request.AddString("leaderboardShortCode", "GENERAL_RANKING_LB");
		}
		/// <summary>
		/// Wraps the reply in the GENERAL_RANKING_LB page response type named in the class's second
		/// type argument.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new LeaderboardDataResponse_GENERAL_RANKING_LB(response);
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetChallengeInstanceId(string challengeInstanceId) {
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetEntryCount(long entryCount) {
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetFriendIds(List<string> friendIds) {
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetIncludeFirst(long includeFirst) {
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetIncludeLast(long includeLast) {
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetOffset(long offset) {
			request.AddNumber("offset", offset);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetSocial(bool social) {
			request.AddBoolean("social", social);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetTeamIds(List<string> teamIds) {
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		public LeaderboardDataRequest_GENERAL_RANKING_LB SetTeamTypes(List<string> teamTypes) {
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
	/// <summary>
	/// Around-me request for the GENERAL_RANKING_LB board, built the same way as the other
	/// around-me requests.
	/// </summary>
	public class AroundMeLeaderboardRequest_GENERAL_RANKING_LB : GSTypedRequest<AroundMeLeaderboardRequest_GENERAL_RANKING_LB, AroundMeLeaderboardResponse_GENERAL_RANKING_LB> {
		/// <summary>
		/// Uses the around-me type name and then adds the board short code, the same two steps as
		/// in every other constructor here.
		/// </summary>
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB() : base("AroundMeLeaderboardRequest") {
			request.AddString("leaderboardShortCode", "GENERAL_RANKING_LB");
		}
		protected override GSTypedResponse BuildResponse(GSObject response) {
			return new AroundMeLeaderboardResponse_GENERAL_RANKING_LB(response);
		}
		/// <summary>
		/// Writes entryCount and returns this, like every setter in this file.
		/// </summary>
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetEntryCount(long entryCount) {
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetFriendIds(List<string> friendIds) {
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetIncludeFirst(long includeFirst) {
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetIncludeLast(long includeLast) {
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetSocial(bool social) {
			request.AddBoolean("social", social);
			return this;
		}
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetTeamIds(List<string> teamIds) {
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
		/// The last setter of the chain; like the others, it stores the list under its own key and
		/// returns the same instance.
		/// </summary>
		public AroundMeLeaderboardRequest_GENERAL_RANKING_LB SetTeamTypes(List<string> teamTypes) {
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
