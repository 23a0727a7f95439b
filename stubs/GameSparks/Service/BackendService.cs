// Stand-in for the game's backend service: answers each request in-process (none of the game's server scripts is rebuilt).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using GameSparks.Core;

namespace GameSparks.Service
{
    /// <summary>
    /// Each request answered is logged on one line: its class, and a custom event's key.
    /// Sign-ins (authentication, registration, device and Facebook) answer with a player id made from the
    /// user name (the same name, the same id) and a display name from the request; custom events answer with
    /// no error and empty script data; leaderboards and collections with no entries;
    /// an upload is told failed (the service keeps no files); any other request with no error and no data.
    /// </summary>
    internal static class BackendService
    {
        /// <summary>Display names of the players seen so far, by user name.</summary>
        static readonly Dictionary<string, string> players = new Dictionary<string, string>();

        public static GSObject Answer(GSData request)
        {
            string type = (request.GetString("@class") ?? "").TrimStart('.');
            UnityEngine.Debug.Log("GameSparks request: " + type + (request.ContainsKey("eventKey") ? " " + request.GetString("eventKey") : ""));
            var answer = new Dictionary<string, object>();

            switch (type)
            {
                case "AuthenticationRequest":
                    SignIn(answer, "AuthenticationResponse", request.GetString("userName"), null, false);
                    break;
                case "RegistrationRequest":
                    SignIn(answer, "RegistrationResponse", request.GetString("userName"), request.GetString("displayName"), true);
                    break;
                case "DeviceAuthenticationRequest":
                    SignIn(answer, "AuthenticationResponse", "device:" + request.GetString("deviceId"), request.GetString("displayName"), null);
                    break;
                case "FacebookConnectRequest":
                    SignIn(answer, "AuthenticationResponse", "facebook:" + request.GetString("accessToken"), null, null);
                    break;
                case "GetUploadUrlRequest":
                    // The service keeps no files: the upload that follows is told failed, on the next frame.
                    answer["@class"] = ".GetUploadUrlResponse";
                    GS.Push(new GameSparks.Api.Messages.UploadCompleteMessage(new GSData(new Dictionary<string, object>
                        { { "@class", ".UploadCompleteMessage" }, { "error", new Dictionary<string, object> { { "upload", "NOT_STORED" } } } })));
                    break;
                case "LeaderboardDataRequest":
                case "AroundMeLeaderboardRequest":
                    answer["@class"] = ".LeaderboardDataResponse";
                    answer["leaderboardShortCode"] = request.GetString("leaderboardShortCode");
                    answer["data"] = new List<object>();
                    break;
                default:
                    if (type.StartsWith("LogEvent") || type.StartsWith("LogChallengeEvent"))
                    {
                        answer["@class"] = type.StartsWith("LogEvent") ? ".LogEventResponse" : ".LogChallengeEventResponse";
                        answer["scriptData"] = new Dictionary<string, object>();
                        // A collection holds no entries, as a leaderboard: its query answers an empty list.
                        if (request.GetString("eventKey") == "GET_COLLECTION")
                            answer["scriptData"] = new Dictionary<string, object> { { "result", new List<object>() } };
                        // The matchmaking's query is a leaderboard's too: it answers one with no entries.
                        if (request.GetString("eventKey") == "AROUND_DIFFICULTY_LEADERBOARD_REQUEST")
                            answer["scriptData"] = new Dictionary<string, object> { { "leaderboardDataResponse", new Dictionary<string, object> { { "data", new List<object>() } } } };
                    }
                    else
                        answer["@class"] = "." + type.Replace("Request", "Response");
                    break;
            }
            return new GSObject(answer);
        }

        /// <summary>
        /// newPlayer: a registration makes a new player, an authentication never does, a device or Facebook
        /// sign-in (null) does when its name was not seen before.
        /// </summary>
        static void SignIn(Dictionary<string, object> answer, string responseType, string userName, string displayName, bool? newPlayer)
        {
            userName = userName ?? "";
            string known;
            bool isNew = !players.TryGetValue(userName, out known);
            players[userName] = displayName ?? known ?? userName;

            answer["@class"] = "." + responseType;
            answer["userId"] = PlayerId(userName);
            answer["displayName"] = players[userName];
            answer["authToken"] = PlayerId("token:" + userName);
            answer["newPlayer"] = newPlayer ?? isNew;
            answer["scriptData"] = new Dictionary<string, object>();
        }

        static string PlayerId(string userName)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(userName));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant().Substring(0, 24);
            }
        }
    }
}
