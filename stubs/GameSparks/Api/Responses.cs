// Stand-in for the GameSparks SDK: the SDK's own responses, read from the service's answer data.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data) { }

        public string UserId { get { return response.GetString("userId"); } }
        public bool? NewPlayer { get { return response.GetBoolean("newPlayer"); } }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData data) : base(data) { }

        public string UserId { get { return response.GetString("userId"); } }
    }

    public class CreateTeamResponse : GSTypedResponse
    {
        public CreateTeamResponse(GSData data) : base(data) { }

        public string TeamId { get { return response.GetString("teamId"); } }
        public bool Success { get { return response.GetBoolean("success") == true; } }
    }

    public class GetTeamResponse : GSTypedResponse
    {
        public GetTeamResponse(GSData data) : base(data) { }

        public GSData Data { get { return response.GetGSData("data"); } }
        public bool Success { get { return response.GetBoolean("success") == true; } }
    }

    public class GetPropertyResponse : GSTypedResponse
    {
        public GetPropertyResponse(GSData data) : base(data) { }

        /// <summary>The property's JSON, or null when the answer has no property.</summary>
        public string PropertyJson { get { GSData property = response.GetGSData("property"); return property == null ? null : property.JSON; } }
    }

    public class GetUploadedResponse : GSTypedResponse
    {
        public GetUploadedResponse(GSData data) : base(data) { }

        public string Url { get { return response.GetString("url"); } }
    }

    public class GetUploadUrlResponse : GSTypedResponse
    {
        public GetUploadUrlResponse(GSData data) : base(data) { }

        public string Url { get { return response.GetString("url"); } }
    }

    public class SocialDisconnectResponse : GSTypedResponse { public SocialDisconnectResponse(GSData data) : base(data) { } }
    public class PushRegistrationResponse : GSTypedResponse { public PushRegistrationResponse(GSData data) : base(data) { } }
    public class ChangeUserDetailsResponse : GSTypedResponse { public ChangeUserDetailsResponse(GSData data) : base(data) { } }
    public class LogEventResponse : GSTypedResponse { public LogEventResponse(GSData data) : base(data) { } }
    public class LogChallengeEventResponse : GSTypedResponse { public LogChallengeEventResponse(GSData data) : base(data) { } }
    public class DropTeamResponse : GSTypedResponse { public DropTeamResponse(GSData data) : base(data) { } }
    public class JoinTeamResponse : GSTypedResponse { public JoinTeamResponse(GSData data) : base(data) { } }
    public class LeaveTeamResponse : GSTypedResponse { public LeaveTeamResponse(GSData data) : base(data) { } }
    public class KickMemberResponse : GSTypedResponse { public KickMemberResponse(GSData data) : base(data) { } }
    public class ListTeamChatResponse : GSTypedResponse { public ListTeamChatResponse(GSData data) : base(data) { } }
    public class SendTeamChatMessageResponse : GSTypedResponse { public SendTeamChatMessageResponse(GSData data) : base(data) { } }
    public class DismissMessageResponse : GSTypedResponse { public DismissMessageResponse(GSData data) : base(data) { } }

    /// <summary>A page of a leaderboard: its entries under "data".</summary>
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data) { }

        public GSEnumerable<_LeaderboardData> Data
        {
            get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), data => new _LeaderboardData(data)); }
        }

        /// <summary>One entry of a leaderboard.</summary>
        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data) { }

            public string UserId { get { return response.GetString("userId"); } }
            public string UserName { get { return response.GetString("userName"); } }
            public long? Rank { get { return response.GetNumber("rank"); } }
            public GSData ExternalIds { get { return response.GetGSData("externalIds"); } }

            /// <summary>The entry's value under a score or field name.</summary>
            public long? GetNumberValue(string name) { return response.GetNumber(name); }
        }
    }

    /// <summary>The leaderboard entries around the player, under "data".</summary>
    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data) { }

        public GSEnumerable<LeaderboardDataResponse._LeaderboardData> Data
        {
            get { return new GSEnumerable<LeaderboardDataResponse._LeaderboardData>(response.GetObjectList("data"), data => new LeaderboardDataResponse._LeaderboardData(data)); }
        }
    }
}
