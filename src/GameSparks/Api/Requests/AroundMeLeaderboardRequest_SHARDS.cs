/*
 * Builds an "AroundMeLeaderboardRequest" that always carries the leaderboard short code "SHARDS",
 * and wraps its reply as AroundMeLeaderboardResponse_SHARDS. The constructor writes the short code
 * into the inherited request object. Each optional setter adds one more named field to that same
 * object and returns the instance, so several setters can be chained before the request is sent.
 */
namespace GameSparks.Api.Requests
{
    using System.Collections.Generic;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    public class AroundMeLeaderboardRequest_SHARDS : GSTypedRequest<AroundMeLeaderboardRequest_SHARDS, AroundMeLeaderboardResponse_SHARDS>
    {
        /// <summary>
        /// The operation name goes to the base constructor before the short code is added. As a
        /// result, every instance of this class targets SHARDS and no other leaderboard.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS() : base("AroundMeLeaderboardRequest")
        {
            request.AddString("leaderboardShortCode", "SHARDS");
        }
        
        /// <summary>
        /// This override wraps the raw response object in the SHARDS-specific response type, which
        /// exposes typed entry lists.
        /// </summary>
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new AroundMeLeaderboardResponse_SHARDS(response);
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetEntryCount(long entryCount) 
        {
            // Returning this lets calls chain. For example, new
            // AroundMeLeaderboardRequest_SHARDS().SetEntryCount(10).SetSocial(true) puts
            // entryCount 10 and social true into one request.
            request.AddNumber("entryCount", entryCount);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetFriendIds(List<string> friendIds) 
        {
            // The list is added as a string list under the key friendIds.
            request.AddStringList("friendIds", friendIds);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetIncludeFirst(long includeFirst) 
        {
            // The response type reads lists named "first" and "last" next to "data".
            request.AddNumber("includeFirst", includeFirst);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetIncludeLast(long includeLast) 
        {
            request.AddNumber("includeLast", includeLast);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetSocial(bool social) 
        {
            request.AddBoolean("social", social);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetTeamIds(List<string> teamIds) 
        {
            // teamIds and teamTypes are sent as two separate string lists.
            request.AddStringList("teamIds", teamIds);
            return this;
        }
        
        /// <summary>
        /// Optional parameter.
        /// </summary>
        public AroundMeLeaderboardRequest_SHARDS SetTeamTypes(List<string> teamTypes) 
        {
            request.AddStringList("teamTypes", teamTypes);
            return this;
        }
    }
}
