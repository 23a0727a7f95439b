/*
 * Builds an event request fixed to the SET_MAINTENANCE_MODE key, with no challenge instance id. It
 * carries a playerID string and maintenanceActivated and resetForce longs, and wraps the reply as
 * a LogEventResponse.
 */
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_SET_MAINTENANCE_MODE : GSTypedRequest<LogEventRequest_SET_MAINTENANCE_MODE, LogEventResponse>
	{
		public LogEventRequest_SET_MAINTENANCE_MODE() : 
				base("LogEventRequest"){
			request.AddString("eventKey", "SET_MAINTENANCE_MODE");
		}

		override protected GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}

		public LogEventRequest_SET_MAINTENANCE_MODE Set_playerID( string value )
		{
			request.AddString("playerID", value);
			return this;
		}
		/// <summary>
		/// Both mode values are longs sent as numbers, so the caller chooses which number to send.
		/// </summary>
		public LogEventRequest_SET_MAINTENANCE_MODE Set_maintenanceActivated( long value )
		{
			request.AddNumber("maintenanceActivated", value);
			return this;
		}
		public LogEventRequest_SET_MAINTENANCE_MODE Set_resetForce( long value )
		{
			request.AddNumber("resetForce", value);
			return this;
		}
	}
}
