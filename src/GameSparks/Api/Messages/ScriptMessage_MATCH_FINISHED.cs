namespace GameSparks.Api.Messages
{
    using System;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    /// <summary>
    /// Server-pushed notice that a match against the player has finished; its "data" carries the
    /// serialized OnlineMessage in "extra".
    /// </summary>
    public class ScriptMessage_MATCH_FINISHED : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_MATCH_FINISHED> Listener;

        static ScriptMessage_MATCH_FINISHED()
        {
          GSMessage.handlers.Add(".ScriptMessage_MATCH_FINISHED", Create);
        }

        private static ScriptMessage_MATCH_FINISHED Create(GSData data)
        {
          ScriptMessage_MATCH_FINISHED val = new ScriptMessage_MATCH_FINISHED(data);
          return val;
        }


        public ScriptMessage_MATCH_FINISHED(GSData data) : base(data)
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
