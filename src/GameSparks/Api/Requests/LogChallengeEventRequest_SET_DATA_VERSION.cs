/*
 * Builds a challenge event request fixed to the SET_DATA_VERSION key. Chained setters add the
 * challenge instance id, a type string and two long values, version and autoIncrement, and the
 * reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_DATA_VERSION : GSTypedRequest<LogChallengeEventRequest_SET_DATA_VERSION, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_DATA_VERSION() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_DATA_VERSION");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_DATA_VERSION SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_DATA_VERSION Set_type( string value )
		{
			request.AddString("type", value);
			return this;
		}
		public LogChallengeEventRequest_SET_DATA_VERSION Set_version( long value )
		{
			// version and autoIncrement are sent as numbers under their own keys. Each setter
			// returns the same instance, so the calls can be chained in any order.
			request.AddNumber("version", value);
			return this;
		}
		public LogChallengeEventRequest_SET_DATA_VERSION Set_autoIncrement( long value )
		{
			request.AddNumber("autoIncrement", value);
			return this;
		}
	}
}
