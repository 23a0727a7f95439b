/*
 * Builds a "LeaderboardDataRequest" that always carries the leaderboard short code "SHARDS", and
 * wraps its reply as LeaderboardDataResponse_SHARDS. The constructor writes the short code into
 * the inherited request object. Each optional setter adds one named field and returns the same
 * instance for chaining. Compared with the around-me request, this one also accepts a challenge
 * instance id and an offset.
 */
namespace GameSparks.Api.Requests
{
    using System.Collections.Generic;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    public class LeaderboardDataRequest_SHARDS : GSTypedRequest<LeaderboardDataRequest_SHARDS, LeaderboardDataResponse_SHARDS>
    {
        /// <summary>
        /// The operation name goes to the base constructor, and the short code is added after it,
        /// so every instance targets SHARDS only.
        /// </summary>
        public LeaderboardDataRequest_SHARDS() : base("LeaderboardDataRequest")
        {
            request.AddString("leaderboardShortCode", "SHARDS");
        }
        
        /// <summary>
        /// This override wraps the raw response object in the SHARDS-specific response type, whose
        /// getters return typed entries.
        /// </summary>
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LeaderboardDataResponse_SHARDS(response);
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetChallengeInstanceId(string challengeInstanceId) 
        {
            // This is the only setter here that sends a free-form string rather than a number,
            // boolean or list.
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetEntryCount(long entryCount) 
        {
            // Returning this allows chains. For example, new
            // LeaderboardDataRequest_SHARDS().SetEntryCount(20).SetOffset(40) places entryCount 20
            // and offset 40 in one request.
            request.AddNumber("entryCount", entryCount);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetFriendIds(List<string> friendIds) 
        {
            request.AddStringList("friendIds", friendIds);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetIncludeFirst(long includeFirst) 
        {
            // The response type reads lists named "first" and "last" next to "data".
            request.AddNumber("includeFirst", includeFirst);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetIncludeLast(long includeLast) 
        {
            request.AddNumber("includeLast", includeLast);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetOffset(long offset) 
        {
            // The offset is sent as a plain number field named offset.
            request.AddNumber("offset", offset);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetSocial(bool social) 
        {
            request.AddBoolean("social", social);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetTeamIds(List<string> teamIds) 
        {
            // teamIds and teamTypes are sent as two separate string lists.
            request.AddStringList("teamIds", teamIds);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public LeaderboardDataRequest_SHARDS SetTeamTypes(List<string> teamTypes) 
        {
            request.AddStringList("teamTypes", teamTypes);
            return this;
        }
    }
}
