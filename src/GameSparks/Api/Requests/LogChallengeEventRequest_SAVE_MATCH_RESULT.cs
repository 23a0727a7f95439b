/*
 * Builds a challenge event request that records a finished match under the event key
 * SAVE_MATCH_RESULT. The constructor fixes the request type and writes the event key. Callers then
 * chain setters, and each one writes a single attribute into the inherited request object and
 * returns the same instance. BuildResponse is the override that turns the reply into a
 * LogChallengeEventResponse. An attribute is included only when its setter is called, and nothing
 * here checks that required ones are present.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_MATCH_RESULT : GSTypedRequest<LogChallengeEventRequest_SAVE_MATCH_RESULT, LogChallengeEventResponse>
	{		
		/// <summary>
		/// Passes "LogChallengeEventRequest" to the base class so the request type is fixed before
		/// any attribute is added. The event key is written here so every instance carries it, even
		/// if no setter is ever called.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_MATCH_RESULT");
		}
		
		/// <summary>
		/// NoInlining stops the JIT from inlining this override. The as-cast gives null instead of
		/// throwing when the reply is not a GSData, and that null is passed straight to the
		/// response constructor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogChallengeEventResponse(response as GSData);
        }
		
		/// <summary>
		/// Ties the event to one challenge instance. LogEventRequest_SAVE_MATCH_RESULT, the
		/// non-challenge counterpart, has no such setter.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

		/// <summary>
		/// Each setter writes its value under a fixed key and returns this, so calls chain. For
		/// example, new
		/// LogChallengeEventRequest_SAVE_MATCH_RESULT().SetChallengeInstanceId("c1").Set_attackerName("a").Set_rewardClaimed(1)
		/// leaves eventKey, challengeInstanceId, attackerName and rewardClaimed in the request.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerName(string value){
			request.AddString("attackerName", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderName(string value){
			request.AddString("defenderName", value);
			return this;
		}
		
		/// <summary>
		/// City level, meta level, fame, total power and remaining life percentage are taken and
		/// stored as strings through AddString. Callers therefore format any numbers themselves,
		/// and the values travel as text.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerCityLevel(string value){
			request.AddString("attackerCityLevel", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderCityLevel(string value){
			request.AddString("defenderCityLevel", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerMetalevel(string value){
			request.AddString("attackerMetalevel", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderMetalevel(string value){
			request.AddString("defenderMetalevel", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerFame(string value){
			request.AddString("attackerFame", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderFame(string value){
			request.AddString("defenderFame", value);
			return this;
		}
		
		/// <summary>
		/// Total power is a string here, while the attackerPlayerPower and defenderPlayerPower
		/// setters further down take long values.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerTotalPower(string value){
			request.AddString("attackerTotalPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderTotalPower(string value){
			request.AddString("defenderTotalPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerRemainingLifePercentage(string value){
			request.AddString("attackerRemainingLifePercentage", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderRemainingLifePercentage(string value){
			request.AddString("defenderRemainingLifePercentage", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerId(string value){
			request.AddString("attackerId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderId(string value){
			request.AddString("defenderId", value);
			return this;
		}
		
		/// <summary>
		/// rewardClaimed is a long and goes through AddNumber, so it is stored as a number, unlike
		/// the string fields around it.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_rewardClaimed(long value){
			request.AddNumber("rewardClaimed", value);
			return this;
		}
		
		/// <summary>
		/// revengeTaken is passed as a string, so the caller picks its text form.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_revengeTaken(string value){
			request.AddString("revengeTaken", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_uploadId(string value){
			request.AddString("uploadId", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_eventId(string value){
			request.AddString("eventId", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_winnerId(string value){
			request.AddString("winnerId", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_ongoingMatchId(string value){
			request.AddString("ongoingMatchId", value);
			return this;
		}

		/// <summary>
		/// gameVersion is a string, while compatibilityVersion below is a long stored through
		/// AddNumber.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_gameVersion(string value){
			request.AddString("gameVersion", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_compatibilityVersion(long value){
			request.AddNumber("compatibilityVersion", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_shieldTimeMultiplier(string value){
			request.AddString("shieldTimeMultiplier", value);
			return this;
		}

		/// <summary>
		/// The snapshot id is a plain string with no format check.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_matchSnapshotId(string value){
			request.AddString("matchSnapshotId", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_matchDifficulty(string value){
			request.AddString("matchDifficulty", value);
			return this;
		}

		/// <summary>
		/// This setter and the four after it take long values and use AddNumber. Since long is
		/// signed, nothing here stops negative values, for example a negative attackerFameDiff.
		/// </summary>
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerPlayerPower(long value){
			request.AddNumber("attackerPlayerPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderPlayerPower(long value){
			request.AddNumber("defenderPlayerPower", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerCombatPowerMean(long value){
			request.AddNumber("attackerCombatPowerMean", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_defenderCombatPowerMean(long value){
			request.AddNumber("defenderCombatPowerMean", value);
			return this;
		}
		
		public LogChallengeEventRequest_SAVE_MATCH_RESULT Set_attackerFameDiff(long value){
			request.AddNumber("attackerFameDiff", value);
			return this;
		}
		
	}
	
}
