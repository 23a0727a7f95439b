// Stand-in for the GameSparks SDK: PlatformBase, the component that sets GS up and gives it its frame.
using System;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Platforms
{
    /// <summary>Init makes GS available; each frame (Update) GS delivers the answers to the requests sent before.</summary>
    public abstract class PlatformBase : MonoBehaviour
    {
        /// <summary>The signed-in player's id, or null.</summary>
        public string UserId { get; internal set; }

        public void Init()
        {
            GS.Initialise(this);
        }

        protected void Update()
        {
            GS.Update();
        }

        public abstract IGameSparksTimer GetTimer();

        public abstract string MakeHmac(string stringToHmac, string secret);

        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);
    }
}
