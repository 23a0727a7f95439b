/*
 * Builds a "LogChallengeEventRequest" keyed to GET_IMPORTANT_MESSAGES that carries a challenge
 * instance id, entryCount and offset numbers, a type string and an includeConsumed number. The
 * constructor stores the key, the chained setters each add one field to the inherited request
 * data, and BuildResponse wraps the reply as a LogChallengeEventResponse.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_IMPORTANT_MESSAGES : GSTypedRequest<LogChallengeEventRequest_GET_IMPORTANT_MESSAGES, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_IMPORTANT_MESSAGES");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES Set_entryCount( long value )
		{
			// entryCount and offset are plain longs; for example, Set_entryCount(10).Set_offset(0)
			// adds both fields with those values.
			request.AddNumber("entryCount", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES Set_type( string value )
		{
			// type is a free string, and no set of allowed values is enforced here.
			request.AddString("type", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_IMPORTANT_MESSAGES Set_includeConsumed( long value )
		{
			// includeConsumed takes a long rather than a bool, so callers must pass a number for
			// it.
			request.AddNumber("includeConsumed", value);
			return this;
		}
	}
}
