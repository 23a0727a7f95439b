/*
 * Builds a challenge event request under the event key SAVE_TEAM_INFO that describes a team: type,
 * name, owner, member count and visibility. Setters each add one attribute and return this for
 * chaining. The attribute keys here start with a capital letter, unlike the keys in the match
 * requests.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SAVE_TEAM_INFO : GSTypedRequest<LogChallengeEventRequest_SAVE_TEAM_INFO, LogChallengeEventResponse>
	{		
		/// <summary>
		/// The request type and event key are set in the constructor, so they are sent even if no
		/// setter runs.
		/// </summary>
		public LogChallengeEventRequest_SAVE_TEAM_INFO() : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SAVE_TEAM_INFO");
		}
		
		/// <summary>
		/// The as-cast yields null for a reply that is not a GSData.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogChallengeEventResponse(response as GSData);
        }
		
		public LogChallengeEventRequest_SAVE_TEAM_INFO SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_TeamType(string value){
			request.AddString("TeamType", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_TeamName(string value){
			request.AddString("TeamName", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_OwnerName(string value){
			request.AddString("OwnerName", value);
			return this;
		}

		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_OwnerId(string value){
			request.AddString("OwnerId", value);
			return this;
		}

		/// <summary>
		/// NumberOfMembers is the only numeric field here; it is a long stored through AddNumber.
		/// </summary>
		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_NumberOfMembers(long value){
			request.AddNumber("NumberOfMembers", value);
			return this;
		}

		/// <summary>
		/// IsPublic is a string, not a bool, so the caller chooses its text form, for example
		/// "true".
		/// </summary>
		public LogChallengeEventRequest_SAVE_TEAM_INFO Set_IsPublic(string value){
			request.AddString("IsPublic", value);
			return this;
		}
	}
	
}
