/*
 * Builds a "LogChallengeEventRequest" keyed to GET_CLAN_LIST that can also carry numeric
 * entryCount and offset fields, a nameFilter string and the challenge instance id. Each setter
 * writes one field into the inherited request data and returns the same instance, so calls can be
 * chained in any order.
 */
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	public class LogChallengeEventRequest_GET_CLAN_LIST : GSTypedRequest<LogChallengeEventRequest_GET_CLAN_LIST, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_GET_CLAN_LIST () : base("LogChallengeEventRequest"){
			request.AddString("eventKey", "GET_CLAN_LIST");
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response as GSData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_CLAN_LIST SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_CLAN_LIST Set_entryCount( long value )
		{
			// Both entryCount and offset take longs; for example,
			// Set_entryCount(20).Set_offset(40) adds entryCount 20 and offset 40 to the request
			// data.
			request.AddNumber("entryCount", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_CLAN_LIST Set_offset( long value )
		{
			request.AddNumber("offset", value);
			return this;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogChallengeEventRequest_GET_CLAN_LIST Set_nameFilter( string value )
		{
			// nameFilter is passed through as given, with no trimming or null check here.
			request.AddString("nameFilter", value);
			return this;
		}
	}
}
