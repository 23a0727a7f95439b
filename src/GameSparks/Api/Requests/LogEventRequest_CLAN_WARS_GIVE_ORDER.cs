using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace GameSparks.Api.Requests{
	public class LogEventRequest_CLAN_WARS_GIVE_ORDER : GSTypedRequest<LogEventRequest_CLAN_WARS_GIVE_ORDER,LogEventResponse>
	{
		public LogEventRequest_CLAN_WARS_GIVE_ORDER() : base("LogEventRequest"){
			request.AddString ("eventKey", "CLAN_WARS_GIVE_ORDER");
		}
		#if(UNITY_4_6)
		[UnityEngine.Scripting.Preserve]
		#endif
		/// <summary>
		/// Builds a LogEventResponse object
		/// </summary>
		/// <returns>
		/// a new LogEventResponse
		/// </returns>
		/// <param name='response'>
		/// The data for the new response
		/// </param>
		protected override GSTypedResponse BuildResponse (GSObject response)
		{
			return new LogEventResponse ((GSData)response);
		}
		
		public LogEventRequest_CLAN_WARS_GIVE_ORDER Set_teamId(string value)
		{
		  request.AddString ("teamId", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GIVE_ORDER Set_orderType(long value)
		{
		  request.AddNumber ("orderType", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GIVE_ORDER Set_targetIndex(long value)
		{
		  request.AddNumber ("targetIndex", value);
		  return this;
		}
		
		public LogEventRequest_CLAN_WARS_GIVE_ORDER Set_extraData(string value)
		{
		  request.AddString ("extraData", value);
		  return this;
		}
	}
}
