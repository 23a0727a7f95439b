// Stand-in for the GameSparks SDK: GSTypedRequest, the base of every typed request, and GSRequest, an untyped one.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
    /// <summary>
    /// A request whose Set* builders fill its data; Send hands it to the service (GS.Send) and calls back
    /// with the response that BuildResponse makes of the answer.
    /// </summary>
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        protected GSRequestData request = new GSRequestData();

        /// <summary>The request's type name, sent as "@class"; by default the class name up to its first '_'.</summary>
        protected string requestType;

        protected GSTypedRequest() : this((string)null) { }

        protected GSTypedRequest(GameSparksRT gameSparks) : this((string)null) { }

        /// <summary>
        /// A generated custom event's class (LogEventRequest_KEY, whether it gives its type as LogEventRequest or as its
        /// own name) names its event key after the first '_'.
        /// </summary>
        protected GSTypedRequest(string requestType)
        {
            this.requestType = (requestType ?? GetType().Name).Split('_')[0];
            if (this.requestType.EndsWith("EventRequest") && GetType().Name.StartsWith(this.requestType + "_"))
                request.AddString("eventKey", GetType().Name.Substring(this.requestType.Length + 1));
        }

        public TRequest SetScriptData(GSRequestData scriptData)
        {
            request.AddObject("scriptData", scriptData);
            return (TRequest)this;
        }

        /// <summary>The in-process service drops no request, so durability changes nothing.</summary>
        public TRequest SetDurable(bool durable)
        {
            return (TRequest)this;
        }

        /// <summary>Makes the typed response of an answer; by default a TResponse built on the answer data.</summary>
        protected virtual GSTypedResponse BuildResponse(GSObject response)
        {
            return (GSTypedResponse)Activator.CreateInstance(typeof(TResponse), new object[] { response });
        }

        public void Send(Action<TResponse> callback)
        {
            Send(callback, callback);
        }

        /// <summary>Calls success with an answer that has no errors, else error.</summary>
        public void Send(Action<TResponse> success, Action<TResponse> error)
        {
            request["@class"] = "." + requestType;
            GS.Send(request, answer =>
            {
                TResponse response = (TResponse)BuildResponse(answer);
                Action<TResponse> callback = response.HasErrors ? error : success;
                if (callback != null)
                    callback(response);
            });
        }
    }

    /// <summary>A request made of plain data (its "@class" names the type), sent with GS.Send.</summary>
    public class GSRequest : GSRequestData
    {
        internal Action<GSTypedResponse> callback;

        public GSRequest(IDictionary<string, object> data) : base(data) { }

        public GSRequest SetCallback(Action<GSTypedResponse> callback)
        {
            this.callback = callback;
            return this;
        }
    }
}
