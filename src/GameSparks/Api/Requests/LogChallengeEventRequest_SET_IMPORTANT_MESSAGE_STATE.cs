/*
 * Builds a challenge event request fixed to the SET_IMPORTANT_MESSAGE_STATE key. Chained setters
 * add the challenge instance id, messageId and type strings, and four longs: seen, consumed,
 * deleted and timestamp. The reply is wrapped as a LogChallengeEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE : GSTypedRequest<LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE() : 
				base("LogChallengeEventRequest"){
			request.AddString("eventKey", "SET_IMPORTANT_MESSAGE_STATE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}

		
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}

		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}
		/// <summary>
		/// seen, consumed and deleted take long values rather than bools, so each goes out as a
		/// number under its own key.
		/// </summary>
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_seen( long value )
		{
			request.AddNumber("seen", value);
			return this;
		}
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_consumed( long value )
		{
			request.AddNumber("consumed", value);
			return this;
		}
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_deleted( long value )
		{
			request.AddNumber("deleted", value);
			return this;
		}
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_timestamp( long value )
		{
			request.AddNumber("timestamp", value);
			return this;
		}
		/// <summary>
		/// type is added as a string. Like every setter here, it returns this, so the calls chain
		/// in any order.
		/// </summary>
		public LogChallengeEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_type( string value )
		{
			request.AddString("type", value);
			return this;
		}
	}
}
