// Stand-in for the GameSparks SDK: messages (the in-process service pushes an upload's end, a team chat message sent and the answer files' messages).
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>A message pushed by the service; handlers make a typed message of its data, by "@class".</summary>
    public abstract class GSMessage : GSTypedResponse
    {
        public static Dictionary<string, Func<GSData, GSMessage>> handlers = new Dictionary<string, Func<GSData, GSMessage>>();

        protected GSMessage(GSData data) : base(data) { }

        public abstract void NotifyListeners();
    }

    public class ScriptMessage : GSMessage
    {
        public static Action<ScriptMessage> Listener;

        public ScriptMessage(GSData data) : base(data) { }

        public string MessageId { get { return response.GetString("messageId"); } }
        public GSData Data { get { return response.GetGSData("data"); } }

        public override void NotifyListeners()
        {
            if (Listener != null)
                Listener(this);
        }
    }

    public class TeamChatMessage : GSMessage
    {
        public static Action<TeamChatMessage> Listener;

        public TeamChatMessage(GSData data) : base(data) { }

        public string TeamType { get { return response.GetString("teamType"); } }
        public string Who { get { return response.GetString("who"); } }
        public string Message { get { return response.GetString("message"); } }
        public string FromId { get { return response.GetString("fromId"); } }
        public string ChatMessageId { get { return response.GetString("chatMessageId"); } }

        public override void NotifyListeners()
        {
            if (Listener != null)
                Listener(this);
        }
    }

    public class SessionTerminatedMessage : GSMessage
    {
        public static Action<SessionTerminatedMessage> Listener;

        public SessionTerminatedMessage(GSData data) : base(data) { }

        public override void NotifyListeners()
        {
            if (Listener != null)
                Listener(this);
        }
    }

    public class UploadCompleteMessage : GSMessage
    {
        public static Action<UploadCompleteMessage> Listener;

        public UploadCompleteMessage(GSData data) : base(data) { }

        public string UploadId { get { return response.GetString("uploadId"); } }

        /// <summary>What the upload was, or null.</summary>
        public _UploadData UploadData
        {
            get { GSData data = response.GetGSData("uploadData"); return data == null ? null : new _UploadData(data); }
        }

        public class _UploadData : GSTypedResponse
        {
            public _UploadData(GSData data) : base(data) { }

            public string FileName { get { return response.GetString("fileName"); } }
        }

        public override void NotifyListeners()
        {
            if (Listener != null)
                Listener(this);
        }
    }
}
