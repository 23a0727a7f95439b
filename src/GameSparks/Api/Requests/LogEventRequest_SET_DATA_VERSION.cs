/*
 * Builds an event request fixed to the SET_DATA_VERSION key, with no challenge instance id. It
 * carries a type string plus version and autoIncrement longs, and wraps the reply as a
 * LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_DATA_VERSION : GSTypedRequest<LogEventRequest_SET_DATA_VERSION, LogEventResponse>
	{
		public LogEventRequest_SET_DATA_VERSION() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_DATA_VERSION");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_DATA_VERSION Set_type( string value )
		{
			request.AddString("type", value);
			return this;
		}
		/// <summary>
		/// version and autoIncrement go out as numbers. Each setter returns this, so the calls
		/// chain.
		/// </summary>
		public LogEventRequest_SET_DATA_VERSION Set_version( long value )
		{
			request.AddNumber("version", value);
			return this;
		}
		public LogEventRequest_SET_DATA_VERSION Set_autoIncrement( long value )
		{
			request.AddNumber("autoIncrement", value);
			return this;
		}
	}
}
