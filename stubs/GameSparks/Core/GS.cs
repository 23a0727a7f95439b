// Stand-in for the GameSparks SDK: GS, the SDK's entry point (availability, authentication, sending).
using System;
using System.Collections.Generic;
using GameSparks.Platforms;
using GameSparks.Service;

namespace GameSparks.Core
{
    /// <summary>
    /// Once a platform is initialised, requests are answered by the service on the platform's next
    /// frame (its Update); with no platform initialised (no frame loop), at once.
    /// </summary>
    public static class GS
    {
        static PlatformBase platform;
        /// <summary>The answers and messages to deliver, each with the frame it was queued in.</summary>
        static List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        static bool availabilityChanged;

        public static bool Available { get; private set; }

        public static bool Authenticated { get; private set; }

        public static event Action<bool> GameSparksAvailable;

        /// <summary>Raised with the player id when an authentication or registration succeeds.</summary>
        public static event Action<string> GameSparksAuthenticated;

        public static PlatformBase GSPlatform { get { return platform; } }

        /// <summary>Called by the platform's Init: GS is available at once and says so on the next frame.</summary>
        internal static void Initialise(PlatformBase gsPlatform)
        {
            platform = gsPlatform;
            SetAvailable(true);
        }

        /// <summary>Called by the platform each frame: raises availability changes and delivers the answers queued before.</summary>
        internal static void Update()
        {
            if (availabilityChanged)
            {
                availabilityChanged = false;
                if (GameSparksAvailable != null)
                    GameSparksAvailable(Available);
            }
            // Only what was queued before this frame: a request sent earlier in this frame is answered on the next.
            List<KeyValuePair<int, Action>> due = pending.FindAll(queued => queued.Key < UnityEngine.Time.frameCount);
            pending.RemoveAll(queued => queued.Key < UnityEngine.Time.frameCount);
            foreach (Action deliver in due.ConvertAll(queued => queued.Value))
            {
                // A callback that throws is logged and does not keep the other answers back.
                try { deliver(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        public static void Send(GSRequest request)
        {
            Send(request, answer =>
            {
                if (request.callback != null)
                    request.callback(new GSTypedResponse(answer));
            });
        }

        internal static void Send(GSData request, Action<GSObject> handler)
        {
            Action deliver = () =>
            {
                GSObject answer = BackendService.Answer(request);
                bool signedIn = !answer.ContainsKey("error") && answer.ContainsKey("authToken");
                if (signedIn)
                    SetAuthenticated(answer.GetString("userId"));
                handler(answer);
                if (signedIn)
                    BackendService.PushMessages();
            };
            if (platform != null)
                pending.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, deliver));
            else
                deliver();
        }

        /// <summary>Tells a pushed message to its listeners on the platform's next frame (at once with no platform).</summary>
        internal static void Push(GameSparks.Api.Messages.GSMessage message)
        {
            if (platform != null)
                pending.Add(new KeyValuePair<int, Action>(UnityEngine.Time.frameCount, message.NotifyListeners));
            else
                message.NotifyListeners();
        }

        /// <summary>Forgets the signed-in player.</summary>
        public static void Reset()
        {
            Authenticated = false;
            if (platform != null)
                platform.UserId = null;
        }

        /// <summary>GS is no longer available until a platform initialises it again.</summary>
        public static void Disconnect()
        {
            SetAvailable(false);
        }

        static void SetAvailable(bool available)
        {
            if (Available == available)
                return;
            Available = available;
            if (platform != null)
                availabilityChanged = true;
            else if (GameSparksAvailable != null)
                GameSparksAvailable(available);
        }

        static void SetAuthenticated(string userId)
        {
            Authenticated = true;
            if (platform != null)
                platform.UserId = userId;
            if (GameSparksAuthenticated != null)
                GameSparksAuthenticated(userId);
        }
    }
}
