namespace GameSparks.Api.Messages
{
    using System;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    /// <summary>
    /// Server-pushed online (inbox) message that is also sent as a push notification; its "data"
    /// carries the serialized OnlineMessage in "extra".
    /// </summary>
    public class ScriptMessage_ONLINE_MESSAGE_PUSH : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_ONLINE_MESSAGE_PUSH> Listener;

        static ScriptMessage_ONLINE_MESSAGE_PUSH()
        {
          GSMessage.handlers.Add(".ScriptMessage_ONLINE_MESSAGE_PUSH", Create);
        }

        private static ScriptMessage_ONLINE_MESSAGE_PUSH Create(GSData data)
        {
          ScriptMessage_ONLINE_MESSAGE_PUSH val = new ScriptMessage_ONLINE_MESSAGE_PUSH(data);
          return val;
        }


        public ScriptMessage_ONLINE_MESSAGE_PUSH(GSData data) : base(data)
        {
        }


        public override void NotifyListeners()
        {
            // Messages arriving with no listener set are ignored.
            if(Listener != null){
		        Listener(this);
		   }
        }

    }
}
