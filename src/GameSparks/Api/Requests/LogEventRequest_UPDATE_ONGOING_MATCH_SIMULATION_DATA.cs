/*
 * Builds a "LogEventRequest", not a challenge event, with event key
 * UPDATE_ONGOING_MATCH_SIMULATION_DATA, carrying ongoingMatchId and combatSimulationDataJson as
 * strings. Each setter adds one key and returns the instance, and BuildResponse wraps the reply as
 * a LogEventResponse. Unlike the challenge-event version, it has no challengeInstanceId setter.
 */
using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA : GSTypedRequest<LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA, LogEventResponse>{

		public LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "UPDATE_ONGOING_MATCH_SIMULATION_DATA");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Replies are wrapped as LogEventResponse; the as cast gives null for a reply that is
			// not a GSData.
			return new LogEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA Set_ongoingMatchId(string value)
		{
			request.AddString("ongoingMatchId", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_UPDATE_ONGOING_MATCH_SIMULATION_DATA Set_combatSimulationDataJson(string value)
		{
			request.AddString("combatSimulationDataJson", value);
			return this;
		}

	}
}
