/*
 * Turns a server script message tagged ".ScriptMessage_BANNED_MESSAGE" into a typed object and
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

    public class ScriptMessage_BANNED_MESSAGE : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_BANNED_MESSAGE> Listener;

        static ScriptMessage_BANNED_MESSAGE()
        {
          // A C# static constructor runs once, the first time the type is used, so this tag has no
          // entry in the handler table until then.
          GSMessage.handlers.Add(".ScriptMessage_BANNED_MESSAGE", Create);
        }

        private static ScriptMessage_BANNED_MESSAGE Create(GSData data)
        {
          ScriptMessage_BANNED_MESSAGE val = new ScriptMessage_BANNED_MESSAGE(data);
          return val;
        }


        public ScriptMessage_BANNED_MESSAGE(GSData data) : base(data)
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
