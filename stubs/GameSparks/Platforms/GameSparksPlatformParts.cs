// Stand-in for the GameSparks SDK: the default timer, socket and HMAC that DefaultPlatform hands out (the socket connects nowhere).
using System;
using System.Security.Cryptography;
using System.Text;
namespace GameSparks.Platforms
{
    public class GameSparksTimer : IGameSparksTimer
    {
    }

    /// <summary>The in-process service needs no connection, so the socket never opens.</summary>
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
        }
    }
}

namespace GameSparks.Core
{
    public static class GameSparksUtil
    {
        /// <summary>Base64 of the HMAC-SHA256 of the string under the secret.</summary>
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac)));
        }
    }
}
