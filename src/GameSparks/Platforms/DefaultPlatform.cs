/*
 * Supplies the services GameSparks asks a PlatformBase for. Each GetTimer or GetSocket call builds
 * a new timer or web socket, and the socket is initialized with the caller's URL and callbacks.
 * HMAC signing is delegated to GameSparksUtil.
 */
using GameSparks.Core;
using System;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : PlatformBase
    {
        public override IGameSparksTimer GetTimer()
        {
            return new GameSparksTimer();
        }

        public override string MakeHmac(string stringToHmac, string secret)
        {
            return GameSparksUtil.MakeHmac(stringToHmac, secret);
        }

        public override IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
            GameSparksWebSocket socket = new GameSparksWebSocket();
            socket.Initialize(url, messageReceived, closed, opened, error);
            return socket;
        }
    }
}
