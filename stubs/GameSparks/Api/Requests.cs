// Stand-in for the GameSparks SDK: the SDK's own requests (sign-in, events, leaderboards, teams, properties, uploads, push, messages).
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }
        public AuthenticationRequest SetPassword(string password) { request.AddString("password", password); return this; }
    }

    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest SetDeviceId(string deviceId) { request.AddString("deviceId", deviceId); return this; }
        public DeviceAuthenticationRequest SetDeviceOS(string deviceOS) { request.AddString("deviceOS", deviceOS); return this; }
        public DeviceAuthenticationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest SetUserName(string userName) { request.AddString("userName", userName); return this; }
        public RegistrationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
        public RegistrationRequest SetPassword(string password) { request.AddString("password", password); return this; }
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest SetAccessToken(string accessToken) { request.AddString("accessToken", accessToken); return this; }
        public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) { request.AddBoolean("switchIfPossible", switchIfPossible); return this; }
        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer) { request.AddBoolean("doNotLinkToCurrentPlayer", doNotLinkToCurrentPlayer); return this; }
        public FacebookConnectRequest SetForceLink(bool forceLink) { request.AddBoolean("forceLink", forceLink); return this; }
    }

    public class SocialDisconnectRequest : GSTypedRequest<SocialDisconnectRequest, SocialDisconnectResponse>
    {
        public SocialDisconnectRequest SetSystemId(string systemId) { request.AddString("systemId", systemId); return this; }
    }

    public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
    {
        public PushRegistrationRequest SetPushId(string pushId) { request.AddString("pushId", pushId); return this; }
        public PushRegistrationRequest SetDeviceOS(string deviceOS) { request.AddString("deviceOS", deviceOS); return this; }
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
        public ChangeUserDetailsRequest Set_profile(string value) { request.AddString("profile", value); return this; }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
        public LogEventRequest SetEventAttribute(string attribute, string value) { request.AddString(attribute, value); return this; }
        public LogEventRequest SetEventAttribute(string attribute, long value) { request.AddNumber(attribute, value); return this; }
        public LogEventRequest SetEventAttribute(string attribute, bool value) { request.AddBoolean(attribute, value); return this; }
        public LogEventRequest SetEventAttribute(string attribute, GSData value) { request.AddObject(attribute, value); return this; }
        public LogEventRequest SetEventAttribute(string attribute, IEnumerable<string> value) { request.AddStringList(attribute, value); return this; }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode) { request.AddString("leaderboardShortCode", leaderboardShortCode); return this; }
        public LeaderboardDataRequest SetEntryCount(long entryCount) { request.AddNumber("entryCount", entryCount); return this; }
        public LeaderboardDataRequest SetSocial(bool social) { request.AddBoolean("social", social); return this; }
    }

    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string leaderboardShortCode) { request.AddString("leaderboardShortCode", leaderboardShortCode); return this; }
        public AroundMeLeaderboardRequest SetEntryCount(long entryCount) { request.AddNumber("entryCount", entryCount); return this; }
    }

    public class CreateTeamRequest : GSTypedRequest<CreateTeamRequest, CreateTeamResponse>
    {
        public CreateTeamRequest SetTeamName(string teamName) { request.AddString("teamName", teamName); return this; }
        public CreateTeamRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
    }

    public class DropTeamRequest : GSTypedRequest<DropTeamRequest, DropTeamResponse>
    {
        public DropTeamRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public DropTeamRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
    }

    public class JoinTeamRequest : GSTypedRequest<JoinTeamRequest, JoinTeamResponse>
    {
        public JoinTeamRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public JoinTeamRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
    }

    public class LeaveTeamRequest : GSTypedRequest<LeaveTeamRequest, LeaveTeamResponse>
    {
        public LeaveTeamRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public LeaveTeamRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
    }

    /// <summary>
    /// No setters here, so this request carries no team or members, unlike the GameSparks SDK's
    /// KickMemberRequest, which can set the team id, the team type and the members to remove.
    /// </summary>
    public class KickMemberRequest : GSTypedRequest<KickMemberRequest, KickMemberResponse>
    {
    }

    public class GetTeamRequest : GSTypedRequest<GetTeamRequest, GetTeamResponse>
    {
        public GetTeamRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public GetTeamRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
    }

    public class ListTeamChatRequest : GSTypedRequest<ListTeamChatRequest, ListTeamChatResponse>
    {
        public ListTeamChatRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public ListTeamChatRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
        public ListTeamChatRequest SetEntryCount(long entryCount) { request.AddNumber("entryCount", entryCount); return this; }
    }

    public class SendTeamChatMessageRequest : GSTypedRequest<SendTeamChatMessageRequest, SendTeamChatMessageResponse>
    {
        public SendTeamChatMessageRequest SetTeamId(string teamId) { request.AddString("teamId", teamId); return this; }
        public SendTeamChatMessageRequest SetTeamType(string teamType) { request.AddString("teamType", teamType); return this; }
        public SendTeamChatMessageRequest SetMessage(string message) { request.AddString("message", message); return this; }
    }

    public class DismissMessageRequest : GSTypedRequest<DismissMessageRequest, DismissMessageResponse>
    {
        public DismissMessageRequest SetMessageId(string messageId) { request.AddString("messageId", messageId); return this; }
    }

    public class GetPropertyRequest : GSTypedRequest<GetPropertyRequest, GetPropertyResponse>
    {
        public GetPropertyRequest SetPropertyShortCode(string propertyShortCode) { request.AddString("propertyShortCode", propertyShortCode); return this; }
    }

    public class GetUploadUrlRequest : GSTypedRequest<GetUploadUrlRequest, GetUploadUrlResponse>
    {
        public GetUploadUrlRequest SetUploadData(GSRequestData uploadData) { request.AddObject("uploadData", uploadData); return this; }
        public GetUploadUrlRequest SetShareable(bool shareable) { request.AddBoolean("shareable", shareable); return this; }
    }

    public class GetUploadedRequest : GSTypedRequest<GetUploadedRequest, GetUploadedResponse>
    {
        public GetUploadedRequest SetUploadId(string uploadId) { request.AddString("uploadId", uploadId); return this; }
    }
}
