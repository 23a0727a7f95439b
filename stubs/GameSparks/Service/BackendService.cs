// Stand-in for the game's backend service: answers each request in-process (none of the game's server scripts is rebuilt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GameSparks.Api.Messages;
using GameSparks.Core;
using UnityEngine.Networking;

namespace GameSparks.Service
{
    /// <summary>
    /// Each request answered is logged on one line: its class, and a custom event's key.
    /// Sign-ins (authentication, registration, device and Facebook) answer with a player id made from the
    /// user name (the same name, the same id) and a display name from the request; custom events answer with
    /// no error and empty script data; leaderboards and collections with no entries;
    /// an upload is kept under the answers folder (AnswerFiles.Folder), or told failed when there is none;
    /// any other request with no error and no data.
    /// Where the folder of answer files (AnswerFiles) holds one for a request, it answers instead: a custom
    /// event's key file (LOAD_USER_INFO.json) is its script data, a request's class file (AuthenticationRequest.json)
    /// sets its fields over the answer; the files in messages/ are pushed once, after the first sign-in.
    /// A team chat message sent is pushed back as the service passes it to the team's members: here the signed-in player alone.
    /// </summary>
    internal static class BackendService
    {
        /// <summary>Display names of the players seen so far, by user name.</summary>
        static readonly Dictionary<string, string> players = new Dictionary<string, string>();

        /// <summary>Whether the answer files' messages were pushed in this run.</summary>
        static bool messagesPushed;

        /// <summary>The id and display name of the player signed in last, as the sign-in answered them.</summary>
        static string signedInId, signedInName;

        /// <summary>
        /// An upload the web stand-in took and kept under the answers folder's uploads/ is told complete on the next
        /// frame: its upload id is its file's name there.
        /// </summary>
        static BackendService()
        {
            WebHosts.Uploaded += fileName =>
            {
                UnityEngine.Debug.Log("GameSparks upload kept: uploads/" + fileName);
                GS.Push(new UploadCompleteMessage(new GSData(new Dictionary<string, object>
                    { { "@class", ".UploadCompleteMessage" }, { "uploadId", fileName }, { "uploadData", new Dictionary<string, object> { { "fileName", fileName } } } })));
            };
        }

        public static GSObject Answer(GSData request)
        {
            string type = (request.GetString("@class") ?? "").TrimStart('.');
            string key = request.GetString("eventKey");
            IDictionary<string, object> scriptData = key == null ? null : AnswerFile(key + ".json");
            IDictionary<string, object> fields = scriptData == null ? AnswerFile(type + ".json") : null;
            UnityEngine.Debug.Log("GameSparks request: " + type + (key != null ? " " + key : "")
                + (scriptData != null ? " <- " + key + ".json" : fields != null ? " <- " + type + ".json" : ""));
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
                    answer["@class"] = ".GetUploadUrlResponse";
                    // With no answers folder the service keeps no files: the upload that follows is told failed, on the next frame.
                    if (AnswerFiles.Folder == null)
                        GS.Push(new UploadCompleteMessage(new GSData(new Dictionary<string, object>
                            { { "@class", ".UploadCompleteMessage" }, { "error", new Dictionary<string, object> { { "upload", "NOT_STORED" } } } })));
                    else
                        answer["url"] = "http://" + WebHosts.UploadsHost + "/";
                    break;
                case "GetUploadedRequest":
                    answer["@class"] = ".GetUploadedResponse";
                    // A kept upload is served from the uploads host; an id that names none is an error.
                    string uploadId = request.GetString("uploadId") ?? "";
                    if (AnswerFiles.Folder != null && uploadId == Path.GetFileName(uploadId) && File.Exists(Path.Combine(AnswerFiles.Folder, "uploads", uploadId)))
                        answer["url"] = "http://" + WebHosts.UploadsHost + "/" + Uri.EscapeDataString(uploadId);
                    else if (AnswerFiles.Folder != null)
                        answer["error"] = new Dictionary<string, object> { { "uploadId", "INVALID" } };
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
            if (scriptData != null)
                answer["scriptData"] = scriptData;
            if (fields != null)
                foreach (var field in fields)
                    answer[field.Key] = field.Value;
            if (!answer.ContainsKey("error") && answer.ContainsKey("authToken"))
            {
                signedInId = answer["userId"] as string;
                signedInName = answer["displayName"] as string;
            }
            // A chat message sent goes to each member of its team, the sender too: here the signed-in player is the one served.
            if (type == "SendTeamChatMessageRequest" && !answer.ContainsKey("error"))
            {
                UnityEngine.Debug.Log("GameSparks message: TeamChatMessage <- " + type);
                GS.Push(new TeamChatMessage(new GSData(new Dictionary<string, object> { { "@class", ".TeamChatMessage" },
                    { "teamId", request.GetString("teamId") }, { "teamType", request.GetString("teamType") }, { "message", request.GetString("message") },
                    { "fromId", signedInId }, { "who", signedInName }, { "chatMessageId", Guid.NewGuid().ToString("N").Substring(0, 24) } })));
            }
            return new GSObject(answer);
        }

        /// <summary>The answer file's JSON object, or null.</summary>
        static IDictionary<string, object> AnswerFile(string path)
        {
            string json = AnswerFiles.Read(path);
            return json == null ? null : GSJson.From(json);
        }

        /// <summary>
        /// Pushes each message of the answer files once a run, after the first sign-in: a message is made by its
        /// "@class", as the SDK makes the ones the service sends (the game's own message types register their
        /// handler when first used).
        /// </summary>
        internal static void PushMessages()
        {
            if (messagesPushed)
                return;
            messagesPushed = true;
            foreach (string path in AnswerFiles.List("messages"))
            {
                var data = new GSData(AnswerFile(path));
                string name = (data.GetString("@class") ?? "").TrimStart('.');
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("GameSparks.Api.Messages." + name)).FirstOrDefault(t => t != null);
                if (type != null)
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                Func<GSData, GameSparks.Api.Messages.GSMessage> make;
                GameSparks.Api.Messages.GSMessage message = GameSparks.Api.Messages.GSMessage.handlers.TryGetValue("." + name, out make) ? make(data)
                    : type != null ? (GameSparks.Api.Messages.GSMessage)Activator.CreateInstance(type, data) : null;
                UnityEngine.Debug.Log("GameSparks message: " + name + " <- " + path + (message == null ? " (no such message)" : ""));
                if (message != null)
                    GS.Push(message);
            }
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
