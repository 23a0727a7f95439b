/*
 * Turns a server script message tagged ".ScriptMessage_CLAN_WAR_EVENT" into a typed object and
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

    public class ScriptMessage_CLAN_WAR_EVENT : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_CLAN_WAR_EVENT> Listener;

        static ScriptMessage_CLAN_WAR_EVENT()
        {
          // A C# static constructor runs once, the first time the type is used, so this tag has no
          // entry in the handler table until then.
          GSMessage.handlers.Add(".ScriptMessage_CLAN_WAR_EVENT", Create);
        }

        private static ScriptMessage_CLAN_WAR_EVENT Create(GSData data)
        {
          ScriptMessage_CLAN_WAR_EVENT val = new ScriptMessage_CLAN_WAR_EVENT(data);
          return val;
        }


        public ScriptMessage_CLAN_WAR_EVENT(GSData data) : base(data)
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
