// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the events exist, but no push token and no message ever arrive.
using System;
using System.Threading.Tasks;

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        public static bool TokenRegistrationOnInitEnabled { get; set; }

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static Task RequestPermissionAsync()
        {
            return Task.FromResult(0);
        }
    }
}
