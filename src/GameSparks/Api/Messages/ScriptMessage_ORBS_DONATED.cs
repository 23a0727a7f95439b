/*
 * Turns server data sent under the key ".ScriptMessage_ORBS_DONATED" into a typed message and
 * hands it to one static listener. The static constructor registers Create for that key in
 * GSMessage.handlers, and NotifyListeners then calls Listener, whose code can read the orb color
 * and the counts from the message data.
 */
namespace GameSparks.Api.Messages
{
    using System;
    using GameSparks.Core;
    using GameSparks.Api.Requests;
    using GameSparks.Api.Responses;
    using GameSparks.Api.Messages;

    /// <summary>
    /// Server-pushed notice that a clan mate donated orbs to the player.
    /// </summary>
    public class ScriptMessage_ORBS_DONATED : GameSparks.Api.Messages.ScriptMessage {
        public static Action<ScriptMessage_ORBS_DONATED> Listener;

        static ScriptMessage_ORBS_DONATED()
        {
          GSMessage.handlers.Add(".ScriptMessage_ORBS_DONATED", Create);
        }

        private static ScriptMessage_ORBS_DONATED Create(GSData data)
        {
          ScriptMessage_ORBS_DONATED val = new ScriptMessage_ORBS_DONATED(data);
          return val;
        }


        public ScriptMessage_ORBS_DONATED(GSData data) : base(data)
        {
        }


        public string OrbColor
        {
            get { return Data.GetString("orbColor"); }
        }

        public int OrbsDonated
        {
            // A missing or null value reads as 0, so a real count of 0 cannot be told apart from
            // an absent field; TotalOrbs below does the same.
            get { return Data.GetInt("orbsDonated") ?? 0; }
        }

        public int TotalOrbs
        {
            get { return Data.GetInt("totalOrbs") ?? 0; }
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
