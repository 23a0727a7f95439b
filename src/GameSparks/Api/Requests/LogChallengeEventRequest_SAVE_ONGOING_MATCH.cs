/*
 * Builds a challenge event request under the event key SAVE_ONGOING_MATCH, carrying a challenge
 * instance id, both player ids and a snapshot upload id. The constructor fixes the request type
 * and key. Chained setters each add one string attribute and return the same instance.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_ONGOING_MATCH : GSTypedRequest<LogChallengeEventRequest_SAVE_ONGOING_MATCH, LogChallengeEventResponse>
	{		
		/// <summary>
		/// The event key is added in the constructor, so it is present even when no setter runs.
		/// </summary>
		public LogChallengeEventRequest_SAVE_ONGOING_MATCH() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_ONGOING_MATCH");
		}
		
		/// <summary>
		/// The as-cast turns a reply that is not a GSData into null, which the response constructor
		/// then receives.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogChallengeEventResponse(response as GSData);
        }
		
		public LogChallengeEventRequest_SAVE_ONGOING_MATCH SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

		public LogChallengeEventRequest_SAVE_ONGOING_MATCH Set_attackerId(string value){
			request.AddString("attackerId", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_ONGOING_MATCH Set_defenderId(string value){
			request.AddString("defenderId", value);
			return this;
		}

		/// <summary>
		/// The upload id is a free-form string and is not checked here.
		/// </summary>
		public LogChallengeEventRequest_SAVE_ONGOING_MATCH Set_matchSnapshotUploadId(string value){
			request.AddString("matchSnapshotUploadId", value);
			return this;
		}
	}

}
