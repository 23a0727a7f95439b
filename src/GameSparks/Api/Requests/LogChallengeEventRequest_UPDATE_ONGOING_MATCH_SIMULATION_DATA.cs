/*
 * Builds a "LogChallengeEventRequest" for the UPDATE_ONGOING_MATCH_SIMULATION_DATA event, carrying
 * a challenge instance id, a match id and simulation data as strings. The constructor fixes the
 * event key, each setter writes one key and returns the instance, and BuildResponse wraps the
 * reply as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA : GSTypedRequest<LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA, LogChallengeEventResponse>{

		public LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "UPDATE_ONGOING_MATCH_SIMULATION_DATA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// The reply type is the same LogChallengeEventResponse used by every challenge-event
			// request in this set; the as cast gives null for a reply that is not a GSData.
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA Set_ongoingMatchId(string value)
		{
			request.AddString("ongoingMatchId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA Set_combatSimulationDataJson(string value)
		{
			// The JSON is sent as a plain string under "combatSimulationDataJson"; nothing here
			// parses or checks it.
			request.AddString("combatSimulationDataJson", value);
			return this;
		}

	}
}
