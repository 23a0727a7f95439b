/*
 * Builds a LogEventRequest tagged POST_FAME_AND_POWER with two numeric score fields and a country
 * string. It has no challenge instance, and BuildResponse wraps the reply in a LogEventResponse.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Api.Responses;
	
	public class LogEventRequest_POST_FAME_AND_POWER : GameSparks.Core.GSTypedRequest<LogEventRequest_POST_FAME_AND_POWER, LogEventResponse>
	{
		public LogEventRequest_POST_FAME_AND_POWER() : base("LogEventRequest"){
			request.AddString("eventKey", "POST_FAME_AND_POWER");
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_POST_FAME_AND_POWER Set_SCORE1(long value)
		{
			// SCORE1 and SCORE2 use upper-case keys, unlike the camelCase keys elsewhere, and both
			// are longs added with AddNumber.
			request.AddNumber("SCORE1", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_POST_FAME_AND_POWER Set_SCORE2(long value)
		{
			request.AddNumber("SCORE2", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LogEventRequest_POST_FAME_AND_POWER Set_COUNTRY(string value)
		{
			// COUNTRY is a plain string with no format check here.
			request.AddString("COUNTRY", value);
			return this;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new LogEventResponse((GameSparks.Core.GSData)response);
		}
	}
}
