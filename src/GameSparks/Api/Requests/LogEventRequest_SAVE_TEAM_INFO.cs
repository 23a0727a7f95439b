/*
 * Builds a plain event request, not tied to a challenge, under the event key SAVE_TEAM_INFO that
 * describes a team's type, name, owner, member count and visibility. The constructor fixes the
 * type and key, and each setter adds one attribute and returns this. The keys start with a capital
 * letter, matching the challenge version of this request.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
namespace GameSparks.Api.Requests{
	public class LogEventRequest_SAVE_TEAM_INFO : GSTypedRequest<LogEventRequest_SAVE_TEAM_INFO, LogEventResponse>
	{		
		/// <summary>
		/// The event key is written in the constructor, so it is present even if no setter runs.
		/// </summary>
		public LogEventRequest_SAVE_TEAM_INFO() : base("LogEventRequest"){
			request.AddString("eventKey", "SAVE_TEAM_INFO");
		}
		
		/// <summary>
		/// The as-cast yields null for a reply that is not a GSData.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new LogEventResponse(response as GSData);
        }

		public LogEventRequest_SAVE_TEAM_INFO Set_TeamType(string value){
			request.AddString("TeamType", value);
			return this;
		}

		public LogEventRequest_SAVE_TEAM_INFO Set_TeamName(string value){
			request.AddString("TeamName", value);
			return this;
		}

		public LogEventRequest_SAVE_TEAM_INFO Set_OwnerName(string value){
			request.AddString("OwnerName", value);
			return this;
		}

		public LogEventRequest_SAVE_TEAM_INFO Set_OwnerId(string value){
			request.AddString("OwnerId", value);
			return this;
		}

		/// <summary>
		/// The member count is a long stored through AddNumber; nothing here limits its range.
		/// </summary>
		public LogEventRequest_SAVE_TEAM_INFO Set_NumberOfMembers(long value){
			request.AddNumber("NumberOfMembers", value);
			return this;
		}

		/// <summary>
		/// IsPublic is a string rather than a bool, so its text form is up to the caller.
		/// </summary>
		public LogEventRequest_SAVE_TEAM_INFO Set_IsPublic(string value){
			request.AddString("IsPublic", value);
			return this;
		}
	}
	
}
