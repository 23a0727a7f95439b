/*
 * Builds an event request fixed to the SET_IMPORTANT_MESSAGE_STATE key, with no challenge instance
 * id. Chained setters add messageId and type strings and seen, consumed, deleted and timestamp
 * longs, and the reply is wrapped as a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_IMPORTANT_MESSAGE_STATE : GSTypedRequest<LogEventRequest_SET_IMPORTANT_MESSAGE_STATE, LogEventResponse>
	{
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_IMPORTANT_MESSAGE_STATE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_messageId( string value )
		{
			request.AddString("messageId", value);
			return this;
		}
		/// <summary>
		/// seen, consumed and deleted are longs, not bools, so each flag goes out as a number under
		/// its own key.
		/// </summary>
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_seen( long value )
		{
			request.AddNumber("seen", value);
			return this;
		}
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_consumed( long value )
		{
			request.AddNumber("consumed", value);
			return this;
		}
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_deleted( long value )
		{
			request.AddNumber("deleted", value);
			return this;
		}
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_timestamp( long value )
		{
			request.AddNumber("timestamp", value);
			return this;
		}
		/// <summary>
		/// Every setter here returns this, so they can be called in any order before the request is
		/// sent.
		/// </summary>
		public LogEventRequest_SET_IMPORTANT_MESSAGE_STATE Set_type( string value )
		{
			request.AddString("type", value);
			return this;
		}
	}
}
