/*
 * Turns a server script message tagged ".ScriptMessage_CHAT_DELETED" into a typed object and
 * passes it to one static listener. The static constructor registers Create under that tag in
 * GSMessage.handlers, and NotifyListeners invokes Listener when one is set.
 */
namespace GameSparks.Api.Messages
{
    using System;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    public class ScriptMessage_CHAT_DELETED : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_CHAT_DELETED> Listener;

        static ScriptMessage_CHAT_DELETED()
        {
          // A static constructor runs once, the first time the type is used, so this tag has no
          // handler entry until then.
          GSMessage.handlers.Add(".ScriptMessage_CHAT_DELETED", Create);
        }

        private static ScriptMessage_CHAT_DELETED Create(GSData data)
        {
          ScriptMessage_CHAT_DELETED val = new ScriptMessage_CHAT_DELETED(data);
          return val;
        }


        public ScriptMessage_CHAT_DELETED(GSData data) : base(data)
        {
        }


        public override void NotifyListeners()
        {
            // If no listener is assigned, the message is ignored here.
            if(Listener != null){
		        Listener(this);
		   }
        }

    }
}
