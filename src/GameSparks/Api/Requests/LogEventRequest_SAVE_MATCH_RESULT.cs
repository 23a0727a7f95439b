/*
 * Builds a plain event request, not tied to a challenge, under the event key SAVE_MATCH_RESULT. It
 * has the same attribute keys and value types as LogChallengeEventRequest_SAVE_MATCH_RESULT but no
 * challenge instance id. The constructor fixes the type and key. Chained setters each write one
 * attribute and return this, and BuildResponse wraps the reply as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_MATCH_RESULT : GSTypedRequest<LogEventRequest_SAVE_MATCH_RESULT, LogEventResponse>
	{		
        /// <summary>
        /// Passing "LogEventRequest" selects the non-challenge request type. The event key follows
        /// at once, so every instance carries it.
        /// </summary>
        public LogEventRequest_SAVE_MATCH_RESULT() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_MATCH_RESULT");
		}
		
        /// <summary>
        /// NoInlining keeps the JIT from inlining this override. The as-cast gives null rather than
        /// throwing for a reply that is not a GSData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogEventResponse(response as GSData);
        }

        /// <summary>
        /// Each setter writes under one fixed key and returns this. For example, new
        /// LogEventRequest_SAVE_MATCH_RESULT().Set_attackerId("a").Set_winnerId("a") leaves
        /// eventKey, attackerId and winnerId in the request.
        /// </summary>
        public LogEventRequest_SAVE_MATCH_RESULT Set_attackerName(string value){
			request.AddString("attackerName", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderName(string value){
			request.AddString("defenderName", value);
			return this;
		}
		
		/// <summary>
		/// Levels, fame, total power and life percentages are strings stored through AddString, so
		/// the caller formats any numbers as text.
		/// </summary>
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerCityLevel(string value){
			request.AddString("attackerCityLevel", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderCityLevel(string value){
			request.AddString("defenderCityLevel", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerMetalevel(string value){
			request.AddString("attackerMetalevel", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderMetalevel(string value){
			request.AddString("defenderMetalevel", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerFame(string value){
			request.AddString("attackerFame", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderFame(string value){
			request.AddString("defenderFame", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerTotalPower(string value){
			request.AddString("attackerTotalPower", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderTotalPower(string value){
			request.AddString("defenderTotalPower", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerRemainingLifePercentage(string value){
			request.AddString("attackerRemainingLifePercentage", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderRemainingLifePercentage(string value){
			request.AddString("defenderRemainingLifePercentage", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerId(string value){
			request.AddString("attackerId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderId(string value){
			request.AddString("defenderId", value);
			return this;
		}
		
		/// <summary>
		/// rewardClaimed takes a long and is stored as a number through AddNumber.
		/// </summary>
		public LogEventRequest_SAVE_MATCH_RESULT Set_rewardClaimed(long value){
			request.AddNumber("rewardClaimed", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_revengeTaken(string value){
			request.AddString("revengeTaken", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_uploadId(string value){
			request.AddString("uploadId", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_eventId(string value){
			request.AddString("eventId", value);
			return this;
		}

		/// <summary>
		/// winnerId is an unchecked string; nothing here makes it match attackerId or defenderId.
		/// </summary>
		public LogEventRequest_SAVE_MATCH_RESULT Set_winnerId(string value){
			request.AddString("winnerId", value);
			return this;
		}

		public LogEventRequest_SAVE_MATCH_RESULT Set_ongoingMatchId(string value){
			request.AddString("ongoingMatchId", value);
			return this;
		}

		public LogEventRequest_SAVE_MATCH_RESULT Set_gameVersion(string value){
			request.AddString("gameVersion", value);
			return this;
		}

		/// <summary>
		/// compatibilityVersion is numeric, while gameVersion above is a string.
		/// </summary>
		public LogEventRequest_SAVE_MATCH_RESULT Set_compatibilityVersion(long value){
			request.AddNumber("compatibilityVersion", value);
			return this;
		}

		public LogEventRequest_SAVE_MATCH_RESULT Set_shieldTimeMultiplier(string value){
			request.AddString("shieldTimeMultiplier", value);
			return this;
		}

		public LogEventRequest_SAVE_MATCH_RESULT Set_matchSnapshotId(string value){
			request.AddString("matchSnapshotId", value);
			return this;
		}

		public LogEventRequest_SAVE_MATCH_RESULT Set_matchDifficulty(string value){
			request.AddString("matchDifficulty", value);
			return this;
		}

		/// <summary>
		/// This setter and the four after it take long values through AddNumber. Since long is
		/// signed, negative values pass through unchanged.
		/// </summary>
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerPlayerPower(long value){
			request.AddNumber("attackerPlayerPower", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderPlayerPower(long value){
			request.AddNumber("defenderPlayerPower", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerCombatPowerMean(long value){
			request.AddNumber("attackerCombatPowerMean", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_defenderCombatPowerMean(long value){
			request.AddNumber("defenderCombatPowerMean", value);
			return this;
		}
		
		public LogEventRequest_SAVE_MATCH_RESULT Set_attackerFameDiff(long value){
			request.AddNumber("attackerFameDiff", value);
			return this;
		}
		
	}

}
