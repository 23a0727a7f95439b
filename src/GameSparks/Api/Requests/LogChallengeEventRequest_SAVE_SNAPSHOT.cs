/*
 * Builds a challenge event request under the event key SAVE_SNAPSHOT, sending game data as one
 * string plus a set of numeric stats. The constructor fixes the request type and key. Each setter
 * adds one attribute and returns the instance for chaining. BuildResponse wraps the reply as a
 * LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_SNAPSHOT : GSTypedRequest<LogChallengeEventRequest_SAVE_SNAPSHOT, LogChallengeEventResponse>
	{		
		/// <summary>
		/// The request type and event key are written before any setter can run, so they are always
		/// present.
		/// </summary>
		public LogChallengeEventRequest_SAVE_SNAPSHOT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_SNAPSHOT");
		}
		
		/// <summary>
		/// A reply that is not a GSData becomes null through the as-cast and is passed on as null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogChallengeEventResponse(response as GSData);
        }
		
		public LogChallengeEventRequest_SAVE_SNAPSHOT SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

		/// <summary>
		/// gameData is sent as a single string, so any structured data must be serialized by the
		/// caller before this call.
		/// </summary>
		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_gameData(string value){
			request.AddString("gameData", value);
			return this;
		}

		/// <summary>
		/// level, fame, prestige, power, progress, fileSize and cityLevel all take long values and
		/// use AddNumber, so they are stored as numbers.
		/// </summary>
		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_level(long value){
			request.AddNumber("level", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_fame(long value){
			request.AddNumber("fame", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_prestige(long value){
			request.AddNumber("prestige", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_power(long value){
			request.AddNumber("power", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_progress(long value){
			request.AddNumber("progress", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_fileSize(long value){
			request.AddNumber("fileSize", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_SNAPSHOT Set_cityLevel(long value){
			request.AddNumber("cityLevel", value);
			return this;
		}
	}
	
}
