/*
 * Builds a plain event request, not tied to a challenge, under the event key SAVE_ONGOING_MATCH,
 * carrying both player ids and a snapshot upload id. The constructor fixes the type and key. Each
 * setter adds one string attribute and returns this for chaining.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_ONGOING_MATCH : GSTypedRequest<LogEventRequest_SAVE_ONGOING_MATCH, LogEventResponse>
	{		
        /// <summary>
        /// Uses the non-challenge request type, and its reply is wrapped as a LogEventResponse.
        /// </summary>
        public LogEventRequest_SAVE_ONGOING_MATCH() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_ONGOING_MATCH");
		}
		
        /// <summary>
        /// A reply that is not a GSData becomes null through the as-cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogEventResponse(response as GSData);
        }

		public LogEventRequest_SAVE_ONGOING_MATCH Set_attackerId(string value){
			request.AddString("attackerId", value);
			return this;
		}

		public LogEventRequest_SAVE_ONGOING_MATCH Set_defenderId(string value){
			request.AddString("defenderId", value);
			return this;
		}

		/// <summary>
		/// The upload id is passed through as a string without any check.
		/// </summary>
		public LogEventRequest_SAVE_ONGOING_MATCH Set_matchSnapshotUploadId(string value){
			request.AddString("matchSnapshotUploadId", value);
			return this;
		}

	}

}
