using System.Timers;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using System.Runtime.CompilerServices;

namespace GameSparks.Api.Responses
{
	public class ServerTimedAuthenticationResponse : AuthenticationResponse
	{	
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServerTimedAuthenticationResponse (GSData gsData) : base(gsData){

		}

		/// <summary>
		/// Re-reads a response from its JSON.
		/// </summary>
		public ServerTimedAuthenticationResponse (string json) : base(new GSData(GSJson.From(json))){
		}
	}
}
